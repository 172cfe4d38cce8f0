/*
 * Registers and unregisters WebSocket instances with AddSocket and RemoveSocket. EnviarEvento
 * sends an untyped evento asynchronously and takes a CancellationToken.
 */
using System.Net.WebSockets;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface IWebSocketService
    {
        public void AddSocket(WebSocket webSocket);
        public void RemoveSocket(WebSocket webSocket);
        Task EnviarEvento(dynamic evento, CancellationToken cancellationToken);
    }
}
