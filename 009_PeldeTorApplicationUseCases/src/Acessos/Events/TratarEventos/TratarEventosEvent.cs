using MediatR;
using PeldeTor.Domain.Models.Acessos;

namespace PeldeTor.Application.Use_Cases.Acessos.Events.TratarEventos
{
    /// <summary>
    /// Published after a terminal event is handled; Evento is null when no person was involved.
    /// </summary>
    public record TratarEventosEvent : INotification
    {
        public PessoaEvento? Evento { get; set; }
    }
}
