/*
 * Ties an access log entry to a device IP and to whether that access was confirmed.
 */
namespace Hardwareless.Application.DTOs;

public class TentativaAcesso
{
    public string? Ip { get; set; }
    public bool Confirmado { get; set; }
    public Domain.Entities.LogAcesso Acesso { get; set; }
}
