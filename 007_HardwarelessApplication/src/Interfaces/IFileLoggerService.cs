/*
 * Declares file logging at three levels: plain, debug and error. Each level can optionally be
 * tagged with a device IP.
 */
using System.Runtime.CompilerServices;

namespace Hardwareless.Application.Interfaces;

public interface IFileLoggerService
{
    Task LogAsync(string categoria, string mensagem, string? equipamentoIp = null);
    Task LogDebugAsync(string categoria, string funcao, string returno, string? equipamentoIp = null);
    /// <summary>
    /// The C# caller-info attributes fill file and line at each call site, so callers normally
    /// leave them out.
    /// </summary>
    Task LogErroAsync(string categoria, string mensagem, Exception? ex = null, string? equipamentoIp = null, [CallerFilePath] string file = "", [CallerLineNumber] int line = 0);
}
