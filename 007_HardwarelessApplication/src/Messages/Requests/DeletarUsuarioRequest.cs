/*
 * Names a PIN and the list of device ids it is to be removed from.
 */
namespace Hardwareless.Application.Messages.Requests;

public class DeletarUsuarioRequest
{
    public string PIN { get; set; }
    public List<long> HardwarelessIds { get; set; }
}
