/*
 * Handles AdicionarCategoriasAoOperadorEvent by asking the cache service to drop its
 * FiltrarPessoas keys. The event carries no data, so nothing is read from the notification. The
 * work is synchronous, so the handler returns an already completed task.
 */
using MediatR;
using System.Threading.Tasks;
using PeldeTor.Application.Use_Cases.Operadores.Events.AdicionarCategoriasAoOperador;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Events;
internal class OperadoresEventsHandler : INotificationHandler<AdicionarCategoriasAoOperadorEvent>
{
    private readonly ICacheService _cacheService;
    public OperadoresEventsHandler(ICacheService cacheService)
    {
        _cacheService = cacheService;
    }
    public Task Handle(AdicionarCategoriasAoOperadorEvent notification, CancellationToken cancellationToken)
    {
        _cacheService.RemoveFiltrarPessoasKeys();

        return Task.CompletedTask;

    }
}
