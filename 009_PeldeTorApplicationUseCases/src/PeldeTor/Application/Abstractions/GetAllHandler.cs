using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Abstractions;

/// <summary>
/// Classe de colaboração. Ela faz a busca de informações no Banco de Dados 
/// e deve ser extendida em classes que precisem buscar uma informação no BD
/// </summary>
/// <typeparam name="TDomain">Informação que deve ser Buscada</typeparam>
/// <typeparam name="TQuery">Mensagem Recebida para trazer a Informação</typeparam>
/// <typeparam name="TRepository">Repositório que trata da informação</typeparam>
internal abstract class GetAllHandler<TDomain, TQuery, TRepository> : BaseHandler<List<TDomain>>, IQueryHandler<TQuery, List<TDomain>>
    where TDomain : BaseEntity
    where TQuery : IQuery<List<TDomain>>
    where TRepository : IBaseRepository<TDomain>
{
    protected delegate string MensagemErroDeleagte();
    protected MensagemErroDeleagte _mensagemErro;
    protected readonly TRepository _repository;

    /// <summary>
    /// The message factory is called with no arguments, so its text cannot mention request details.
    /// </summary>
    public GetAllHandler(
        TRepository repository,
        Func<string> errorMensagem)
    {
        _repository = repository;
        _mensagemErro = new MensagemErroDeleagte(errorMensagem);
    }

    public virtual async Task<Result<List<TDomain>>> Handle(
        TQuery request,
        CancellationToken cancellationToken)
    {
        // Faz a busca no Banco
        var datas = await _repository.GetAllAsync(cancellationToken);
        // An empty table is reported as 404 with an error, not as 200 with an empty list;
        // GetAllAsync is assumed never to return null.
        if (datas.Count == 0)
        {
            AddError(_mensagemErro());
            Result.StatusCode = 404;
            return Result;
        }

        Result.Dados = datas;

        Result.StatusCode = 200;
        Result.Sucesso = true;

        return Result;
    }
}
