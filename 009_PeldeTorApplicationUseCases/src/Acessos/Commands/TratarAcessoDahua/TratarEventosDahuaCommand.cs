/*
 * Carries a batch of Dahua device events as one raw string through MediatR, with an optional
 * notification to publish, and is typed through IAccessValidation for an EventoResponseDahua
 * result.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Models.EventoFacial.Dahua;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.TratarAcessoDahua
{
    public record TratarEventosDahuaCommand : IAccessValidation<EventoResponseDahua>
    {
        public string Eventos { get; set; }

        #region IPublishEvent
        public MediatR.INotification Event { get; set; }
        #endregion

        public IBaseEntity ToEntity() => throw new System.NotImplementedException();
    }
}
