using Hardwareless.Application.Interfaces;
using Hardwareless.Infra.Settings;
using Microsoft.Extensions.Configuration;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading.Channels;

namespace Hardwareless.Application.Services;

public class FileLoggerService : IFileLoggerService, IAsyncDisposable
{
    private readonly FileLoggerSettings _fileLoggerSettings;
    private readonly Channel<(string line, string fileName)> _channel;
    private readonly Task _writerTask;

    /// <summary>
    /// Missing configuration section falls back to default settings. The log directory is created
    /// up front because the writer appends without creating folders.
    /// </summary>
    public FileLoggerService(IConfiguration config)
    {
        _fileLoggerSettings = config.GetSection("FileLogger").Get<FileLoggerSettings>() ?? new FileLoggerSettings();

        if (!Directory.Exists(_fileLoggerSettings.LogsDirectory))
            Directory.CreateDirectory(_fileLoggerSettings.LogsDirectory);

        // Canal unbounded: produtor (INF/DEB/ERR) nunca bloqueia.
        // SingleReader = true: apenas ProcessarFilaAsync lê da fila.
        // AllowSynchronousContinuations = false: evita execução do consumidor dentro do thread produtor.
        _channel = Channel.CreateUnbounded<(string, string)>(new UnboundedChannelOptions
        {
            SingleReader = true,
            AllowSynchronousContinuations = false
        });

        // The single consumer starts here and runs for the service's lifetime until DisposeAsync
        // completes the channel.
        _writerTask = ProcessarFilaAsync();
    }

    public Task LogAsync(string categoria, string mensagem, string? equipamentoIp = null)
    {
        // Info lines are written at level INF or DEB. Any other level value suppresses them, while
        // errors are always enqueued.
        if (_fileLoggerSettings.LogLevel is "INF" or "DEB")
            EnqueueLog("INF", categoria, mensagem, equipamentoIp);

        return Task.CompletedTask;
    }

    public Task LogDebugAsync(string categoria, string funcao, string returno, string? equipamentoIp = null)
    {
        if (_fileLoggerSettings.LogLevel is "DEB")
            EnqueueLog("DEB", categoria, $"Função: {funcao} | Retorno: {returno}", equipamentoIp);

        return Task.CompletedTask;
    }

    /// <summary>
    /// The caller's file and line are filled in by the compiler. Only the file name, not the full
    /// path, is kept in the message.
    /// </summary>
    public Task LogErroAsync(string categoria, string mensagem, Exception? ex = null, string? equipamentoIp = null,
        [CallerFilePath] string file = "", [CallerLineNumber] int line = 0)
    {
        var exDetail = ex != null
            ? $"Exception: {ex.GetType().Name}\nMessage: {ex.Message}\nStackTrace: {ex.StackTrace}"
            : null;

        var fileRef = string.IsNullOrEmpty(file) ? "" : $" | {Path.GetFileName(file)}";
        var lineRef = line > 0 ? $" {line}" : "";
        var exSuffix = exDetail != null ? "\n" + exDetail : "";

        EnqueueLog("ERR", categoria, $"{mensagem}{fileRef}{lineRef}{exSuffix}", equipamentoIp);
        return Task.CompletedTask;
    }

    // Resolve nomes de arquivo e enfileira no canal.
    // Nunca bloqueia: TryWrite sempre retorna true pois o canal é unbounded.
    private void EnqueueLog(string nivel, string categoria, string mensagem, string? equipamentoIp)
    {
        var linha = $"[{DateTime.Now:HH:mm:ss}] [{nivel}] [{categoria}] - {mensagem}{Environment.NewLine}";
        var hoje = DateTime.Now.ToString("yyyyMMdd");

        _channel.Writer.TryWrite((linha, $"{hoje}.txt"));

        // A line with a device IP is queued twice: once for the daily file and once for that IP's
        // own file.
        if (!string.IsNullOrEmpty(equipamentoIp))
            _channel.Writer.TryWrite((linha, $"{hoje}_IP_{equipamentoIp}.txt"));
    }

    // Loop consumidor único. Agrupa escritas por arquivo para reduzir syscalls ao disco:
    // em vez de 2 accesses por log, abre cada arquivo uma única vez por batch.
    // Batches de até 20 logs ou flush imediato ao fim do batch antes de aguardar o próximo.
    private async Task ProcessarFilaAsync()
    {
        var buffers  = new Dictionary<string, StringBuilder>();
        int contador = 0;

        await foreach (var (linha, nomeArquivo) in _channel.Reader.ReadAllAsync())
        {
            AcumularNoBuffer(buffers, nomeArquivo, linha);
            contador++;

            // Drena o restante do batch sem aguardar novos itens.
            while (contador < 20 && _channel.Reader.TryRead(out var prop))
            {
                AcumularNoBuffer(buffers, prop.fileName, prop.line);
                contador++;
            }

            // Persiste todo o batch: um File.AppendAllTextAsync por arquivo distinto.
            foreach (var (arquivo, sb) in buffers)
            {
                try
                {
                    await File.AppendAllTextAsync(
                        Path.Combine(_fileLoggerSettings!.LogsDirectory, arquivo),
                        sb.ToString(),
                        Encoding.UTF8);
                }
                catch (Exception ex)
                {
                    Console.WriteLine($"[ERRO LOGGER] Falha ao escrever log em '{arquivo}': {ex.Message}");
                }
            }

            // The buffers are reset so the next batch never rewrites lines that were already
            // appended.
            buffers.Clear();
            contador = 0;
        }
    }

    private static void AcumularNoBuffer(Dictionary<string, StringBuilder> buffers, string nomeArquivo, string linha)
    {
        if (!buffers.TryGetValue(nomeArquivo, out var sb))
        {
            sb = new StringBuilder();
            buffers[nomeArquivo] = sb;
        }
        sb.Append(linha);
    }

    // Fecha o canal, sinaliza o consumidor para parar ao esvaziar a fila,
    // e aguarda a conclusão do drain antes de retornar.
    public async ValueTask DisposeAsync()
    {
        _channel.Writer.Complete();
        // This waits until every already-queued line is flushed. Lines enqueued after Complete are
        // refused by TryWrite.
        await _writerTask;
    }
}
