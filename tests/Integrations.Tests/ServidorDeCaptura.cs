using System.Net;
using System.Net.Sockets;

namespace Integrations.Tests;

/// <summary>
/// Records each request a client sends and answers it with the next queued body and status (200
/// when none is queued).
/// </summary>
public sealed class ServidorDeCaptura : IDisposable
{
    private readonly HttpListener _listener = new();
    public readonly List<(string Metodo, string Url, string Corpo)> Pedidos = new();
    public readonly Queue<string> Respostas = new();
    public readonly Queue<int> Estados = new();
    public int Porta { get; }

    public ServidorDeCaptura()
    {
        var socket = new TcpListener(IPAddress.Loopback, 0);
        socket.Start();
        Porta = ((IPEndPoint)socket.LocalEndpoint).Port;
        socket.Stop();
        _listener.Prefixes.Add($"http://127.0.0.1:{Porta}/");
        _listener.Start();
        _ = Task.Run(Atender);
    }

    private async Task Atender()
    {
        while (_listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = await _listener.GetContextAsync(); } catch { return; }
            using var leitor = new StreamReader(ctx.Request.InputStream);
            lock (Pedidos) Pedidos.Add((ctx.Request.HttpMethod, WebUtility.UrlDecode(ctx.Request.RawUrl!), leitor.ReadToEnd()));
            var corpo = System.Text.Encoding.UTF8.GetBytes(Respostas.Count > 0 ? Respostas.Dequeue() : "OK");
            ctx.Response.StatusCode = Estados.Count > 0 ? Estados.Dequeue() : 200;
            await ctx.Response.OutputStream.WriteAsync(corpo);
            ctx.Response.Close();
        }
    }

    public void Dispose() => _listener.Close();
}
