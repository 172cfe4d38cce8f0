/*
 * Broadcasts events as JSON text frames to every registered WebSocket. The sockets live in a
 * static list guarded by _socketsLock. EnviarEvento copies that list under the lock, so adds and
 * removes during a send do not disturb it, and then sends outside the lock. _sendLock lets only
 * one broadcast run at a time, so no socket is given two sends at once.
 */
using Newtonsoft.Json;
using System.Net.WebSockets;
using System.Text;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Presentation
{
    public class WebSocketService : IWebSocketService
    {
        private static List<WebSocket> _sockets = new List<WebSocket>();
        private static readonly object _socketsLock = new object();
        private static readonly SemaphoreSlim _sendLock = new SemaphoreSlim(1, 1);

        public void AddSocket(WebSocket webSocket)
        {
            lock (_socketsLock)
            {
                _sockets.Add(webSocket);
            }
        }

        public void RemoveSocket(WebSocket webSocket)
        {
            lock (_socketsLock)
            {
                _sockets.Remove(webSocket);
            }
        }

        public async Task EnviarEvento(object evento, CancellationToken cancellationToken)
        {
            List<Task> tasks = new List<Task>();
            List<WebSocket> snapshot;
            lock (_socketsLock)
            {
                snapshot = new List<WebSocket>(_sockets);
            }
            await _sendLock.WaitAsync(cancellationToken);
            try
            {
                foreach (var ws in snapshot)
                {
                    // The event is serialized again for each socket. WhenAll waits for every send
                    // and then rethrows if any of them failed or was cancelled.
                    tasks.Add(Task.Run(async () => await ws.SendAsync(new ArraySegment<byte>(Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(evento))), WebSocketMessageType.Text, true, cancellationToken), cancellationToken));
                }
                await Task.WhenAll(tasks);
            }
            finally
            {
                _sendLock.Release();
            }
        }
    }
}
