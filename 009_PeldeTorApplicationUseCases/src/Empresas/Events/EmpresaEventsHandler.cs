/*
 * Reacts to DeletarEmpresaEvent by calling ICacheService.RemoveFiltrarPessoasKeys synchronously,
 * because deleting a company can move people to another company. It then returns an already
 * completed task.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Empresas.Events.DeletarEmpresa;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Empresas.Events
{
	public class EmpresaEventsHandler :
		INotificationHandler<DeletarEmpresaEvent>
	{ 
		private readonly ICacheService _cacheService;

		public EmpresaEventsHandler(ICacheService cacheService)
		{
			_cacheService = cacheService;
		}
		public Task Handle(DeletarEmpresaEvent notification, CancellationToken cancellationToken)
		{
			_cacheService.RemoveFiltrarPessoasKeys();
			return Task.CompletedTask;
		}
	}
}
