using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Models.EventoFacial.Hikvision;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.TratarEventosHikvision
{
    /// <summary>
    /// Carries the raw event text from Hikvision terminals; the response type ties it to the
    /// Hikvision handler.
    /// </summary>
    public record TratarEventosHikvisionCommand : IAccessValidation<EventoResponseHikvision>
    {
        public string Eventos { get; set; }

        #region IPublishEvent
        public MediatR.INotification Event { get; set; }
        #endregion

        public IBaseEntity ToEntity() => throw new System.NotImplementedException();
    }
}
