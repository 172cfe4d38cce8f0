/*
 * Starts a server on ipAddr and port, taking a CancellationToken, and sends a MensagemSocket to an
 * ipAddr and port. Sending takes no token.
 */
using PeldeTor.Domain.Models.Socket;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface ISocketService
    {
        Task IniciarServidorAsync(string ipAddr, int port, CancellationToken cancellationToken);
        Task EnviarDadosAsync(string ipAddr, int port, MensagemSocket mensagem);
    }
}
