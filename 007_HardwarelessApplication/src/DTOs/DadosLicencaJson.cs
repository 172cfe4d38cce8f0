namespace Hardwareless.Application.DTOs;

/// <summary>
/// Decrypted licence file, read case-insensitively: the module tree ("modulos", "parametros",
/// "valor") or, in the older layout, the device count and expiry at the root.
/// </summary>
public class DadosLicencaJson
{
    public List<ModuloLicencaJson>? Modulos { get; set; }
    public int? QuantidadeEquipamentos { get; set; }
    public DateTime? DataVencimento { get; set; }
}

public class ModuloLicencaJson
{
    public int id_Modulo { get; set; }
    public List<ParametroLicencaJson>? Parametros { get; set; }
}

public class ParametroLicencaJson
{
    public int id_Parametro { get; set; }
    public ValorLicencaJson? Valor { get; set; }
}

public class ValorLicencaJson
{
    public string? dsc_Valor { get; set; }
}
