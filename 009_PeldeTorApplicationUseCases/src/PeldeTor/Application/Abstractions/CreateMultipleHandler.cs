using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Abstractions;

/// <summary>
/// Classe de colaboração. Ela faz a criação de múltiplas informações no Banco de Dados 
/// e deve ser extendida em classes que precisem criar múltiplas informações no BD
/// </summary>
/// <typeparam name="TDomain">Informações que devem ser Criadas</typeparam>
/// <typeparam name="TCommand">Mensagem Recebida para criar a(s) Informação(ões)</typeparam>
/// <typeparam name="TRepository">Repositório que trata das informações</typeparam>
internal abstract class CreateMultipleHandler<TDomain, TCommand, TRepository> : BaseHandler<List<TDomain>>, ICommandMultipleHandler<TCommand, List<TDomain>>
    where TDomain : BaseEntity
    where TCommand : ICommandMultiple<List<TDomain>>
    where TRepository : IBaseRepository<TDomain>
{
    protected readonly TRepository _repository;

    protected CreateMultipleHandler(
        TRepository repository)
        => _repository = repository;

    public virtual async Task<Result<List<TDomain>>> Handle(
        TCommand request,
        CancellationToken cancellationToken)
    {
        // Each element from ToEntities is cast to TDomain, so an element of another type throws
        // InvalidCastException before anything is written.
        var entities = request.ToEntities().Cast<TDomain>().ToList();

        // Grava no Banco de Dados
        await _repository.InsertAsync(entities, cancellationToken);

        // The result is filled only after InsertAsync completes, so a failed insert never reports
        // success; the same entity list that was inserted is returned as data.
        Result.Dados = entities;
        Result.StatusCode = 200;
        Result.Sucesso = true;

        return Result;
    }
}
