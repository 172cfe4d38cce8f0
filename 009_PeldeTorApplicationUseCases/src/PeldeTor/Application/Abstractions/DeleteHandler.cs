using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Abstractions;

/// <summary>
/// Classe de colaboração. Ela faz a remoção de uma informação no Banco de Dados 
/// e deve ser extendida em classes que precisem remover uma informação no BD
/// </summary>
/// <typeparam name="TDomain">Informação que deve ser Removida</typeparam>
/// <typeparam name="TCommand">Mensagem Recebida para remover a Informação</typeparam>
/// <typeparam name="TRepository">Repositório que trata da informação</typeparam>
internal class DeleteHandler<TDomain, TCommand, TRepository> : BaseHandler, ICommandHandler<TCommand>
    where TDomain : BaseEntity
    where TCommand : ICommand
    where TRepository : IBaseRepository<TDomain>
{
    protected delegate string MensagemErroDeleagte(object id);

    protected MensagemErroDeleagte _mensagemErro;
    protected TDomain? _entity;
    protected readonly TRepository _repository;

    protected DeleteHandler(TRepository repository, Func<object, string> errorMensagem)
    {
        _repository = repository;
        _mensagemErro = new MensagemErroDeleagte(errorMensagem);
    }

    public virtual async Task<Result> Handle(
        TCommand request,
        CancellationToken cancellationToken)
    {
        // A subclass may preload _entity to skip the lookup; otherwise the command must expose a
        // property named ID, resolved at run time, or a binder exception is thrown.
        var entity = _entity ?? await _repository.GetByIdAsync(((dynamic)request).ID, cancellationToken);
        if (entity == null)
        {
            // The message factory receives the same ID that was looked up, so the error names the
            // missing record.
            AddError(_mensagemErro(((dynamic)request).ID));
            Result.StatusCode = 404;
            return Result;
        }

        // Faz a deleção do Banco
        _repository.Delete(entity);

        // 204 signals success with no body; Dados is never set on this path.
        Result.StatusCode = 204;
        Result.Sucesso = true;

        return Result;
    }
}
