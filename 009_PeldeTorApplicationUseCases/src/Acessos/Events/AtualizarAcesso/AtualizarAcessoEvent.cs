using MediatR;

namespace PeldeTor.Application.Use_Cases.Acessos.Events.AtualizarAcesso
{
    /// <summary>
    /// Published when an access schedule is updated.
    /// </summary>
    public record AtualizarAcessoEvent : INotification
    {
        public int ID { get; set; }
    }
}
