/*
 * Reacts to DeletarDepartamentoEvent by calling RemoveFiltrarPessoasKeys on the cache service,
 * which drops those cached entries after a department deletion.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Departamentos.Events.DeletarDepartamento;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Departamentos.Events
{
	public class DepartamentoEventsHandler : INotificationHandler<DeletarDepartamentoEvent>
	{
		private readonly ICacheService _cacheService;

		public DepartamentoEventsHandler(ICacheService cacheService)
		{
			this._cacheService = cacheService;
		}

		public Task Handle(DeletarDepartamentoEvent notification, CancellationToken cancellationToken)
		{
			// The work is synchronous, so the handler returns an already completed task.
			_cacheService.RemoveFiltrarPessoasKeys();

			return Task.CompletedTask;
		}
	}
}
