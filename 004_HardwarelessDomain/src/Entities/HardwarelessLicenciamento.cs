/*
 * Stores one license: its id, its number and the license file's contents.
 */
namespace Hardwareless.Domain.Entities;

public class HardwarelessLicenciamento
{
    public int Id { get; set; }

    public string NumeroLicenca { get; set; } = string.Empty;

    public string ConteudoArquivo { get; set; } = string.Empty;
}
