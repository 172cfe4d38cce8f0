/*
 * Carries the ID of a department to delete and an optional ID of a department to take over its
 * people, and builds an empty DeletarDepartamentoEvent into Event.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Departamentos.Events.DeletarDepartamento;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.DeletarDepartamento
{
	public record DeletarDepartamentoCommand : IRequest<Result>, ICommand, IPublishEvent
	{
		public int ID { get; set; }
		public int? ID_NovoDepartamento { get; set; }
		public INotification Event { get; set; }

		public DeletarDepartamentoCommand()
		{
			Event = new DeletarDepartamentoEvent();
		}

		public IBaseEntity ToEntity()
		{
			// Building an entity from this command is not supported, so any call throws
			// NotSupportedException.
			throw new NotSupportedException();
		}
	}
}
