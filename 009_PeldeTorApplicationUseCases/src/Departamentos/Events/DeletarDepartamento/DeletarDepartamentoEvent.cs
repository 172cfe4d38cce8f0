/*
 * Empty notification that DeletarDepartamentoCommand creates for its Event property. It carries no
 * data.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Departamentos.Events.DeletarDepartamento
{
	public record DeletarDepartamentoEvent : INotification
	{
	}
}
