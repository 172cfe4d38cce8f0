/*
 * Holds the settings for talking to devices, namely system name, request and user-load timeouts in
 * seconds and concurrency limits, plus the file logger's minimum level and log directory.
 */
namespace Hardwareless.Infra.Settings;

public class ControlIdApiSettings
{
    public string Sistema { get; set; } = "TCONNECT";
    public int TimeoutSeconds { get; set; } = 4;

    public int TimeoutCargaUsuariosSeconds { get; set; } = 10;

    public int MaxEnvioSimutaneoHardwares { get; set; } = 32;

    public int MaxConexoesPorEquipamento { get; set; } = 2;

}

public class FileLoggerSettings
{
    /// <summary>Nível mínimo para gravar arquivos</summary>
    public string LogLevel { get; set; } = "ERR";
    public string LogsDirectory { get; set; } = @"C:\ManagerHardwareless\Logs";
}
