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
internal abstract class DeleteMultipleHandler<TDomain, TCommand, TRepository> : BaseHandler, ICommandMultipleHandler<TCommand>
    where TDomain : BaseEntity
    where TCommand : ICommandMultiple
    where TRepository : IBaseRepository<TDomain>
{
    protected delegate string MensagemErroDeleagte();

    protected MensagemErroDeleagte _mensagemErro;
    protected readonly TRepository _repository;
    /// <summary>
    /// Starts as an empty list, so unless a subclass fills it before Handle runs, the request ends
    /// in 404.
    /// </summary>
    protected List<TDomain>? _entities = new();

    protected DeleteMultipleHandler(TRepository repository, Func<string> errorMensagem)
    {
        _repository = repository;
        _mensagemErro = new MensagemErroDeleagte(errorMensagem);
    }

    public virtual async Task<Result> Handle(
        TCommand request,
        CancellationToken cancellationToken)
    {
        // Null and empty are treated alike: nothing to delete becomes a not-found error rather
        // than a no-op success.
        if (_entities == null || _entities.Count == 0)
        {
            AddError(_mensagemErro());
            Result.StatusCode = 404;
            return Result;
        }

        // Faz a deleção do Banco
        _repository.Delete(_entities);

        // Unlike single delete, success here reports 200, not 204.
        Result.StatusCode = 200;
        Result.Sucesso = true;

        return Result;
    }
}
