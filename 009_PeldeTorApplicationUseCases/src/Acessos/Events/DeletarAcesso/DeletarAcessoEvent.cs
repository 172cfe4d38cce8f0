using MediatR;

namespace PeldeTor.Application.Use_Cases.Acessos.Events.DeletarAcesso
{
    /// <summary>
    /// Published when an access schedule is deleted.
    /// </summary>
    public record DeletarAcessoEvent : INotification
    {
        public int ID { get; set; }
    }
}
