/*
 * Pairs a machine identifier with its host name, as returned by
 * ILicencaService.ObterIdMaquinaAsync.
 */
namespace Hardwareless.Application.DTOs;

public class MaquinaIdDto
{
    public string IdMaquina { get; set; } = string.Empty;
    public string NomeHost { get; set; } = string.Empty;
}
