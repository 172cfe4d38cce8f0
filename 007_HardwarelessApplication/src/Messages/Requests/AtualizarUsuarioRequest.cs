/*
 * Carries a user update with a PIN, a name, an access window and an optional Base64 photo. It also
 * lists the target device ids and the weekdays, given as integers.
 */
namespace Hardwareless.Application.Messages.Requests;

public class AtualizarUsuarioRequest
{
    public string PIN { get; set; }
    public string Nome { get; set; }
    public DateTime InicioAcesso { get; set; }
    public DateTime FimAcesso { get; set; }
    public string? FotoBase64 { get; set; }
    public List<long> HardwarelessIds { get; set; }
    public List<int> DiasSemana { get; set; }
}
