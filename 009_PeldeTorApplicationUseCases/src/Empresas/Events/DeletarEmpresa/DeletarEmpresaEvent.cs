/*
 * Data-less notification that DeletarEmpresaCommand carries for company deletions.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Empresas.Events.DeletarEmpresa
{
	public record DeletarEmpresaEvent : INotification;
}
