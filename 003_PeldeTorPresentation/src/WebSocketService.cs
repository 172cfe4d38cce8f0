using Newtonsoft.Json;
using System.Net.WebSockets;
using System.Text;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Presentation
{
    public class WebSocketService : IWebSocketService
    {
        private static List<WebSocket> _sockets = new List<WebSocket>();

        public void AddSocket(WebSocket webSocket)
        {
            _sockets.Add(webSocket);
        }

        public void RemoveSocket(WebSocket webSocket)
        {
            _sockets.Remove(webSocket);
        }

        public async Task EnviarEvento(object evento, CancellationToken cancellationToken)
        {
            List<Task> tasks = new List<Task>();
            foreach (var ws in _sockets)
            {
                tasks.Add(Task.Run(async () => await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(evento))), WebSocketMessageType.Text, true, cancellationToken), cancellationToken));
 }
            await Task.WhenAll(tasks);
        }
    }
}
