/*
 * Empty MediatR notification raised for a licence add-or-update, with no payload.
 */
using MediatR;

namespace PeldeTor.Application.Use_Cases.Licenca.Events.AdicionarOuAtualizarLicenca
{
    public class AdicionarOuAtualizarLicencaEvent : INotification
    {
    }
}
