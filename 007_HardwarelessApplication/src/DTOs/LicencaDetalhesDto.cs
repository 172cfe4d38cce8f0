/*
 * Defines the license shapes. LicencaDetalhesDto nests a client, an end client with its
 * responsible contact, and modules whose parameters each hold one value. CarregarLicencaDto and
 * LicencaInfoDto are flatter and keep dates as DateTime, while the detailed types keep dates as
 * strings. ILicencaService returns LicencaDetalhesDto from ObterLicencaDetalhesAsync and
 * LicencaInfoDto from CarregarLicencaAsync. Every nested DTO and list property starts initialized,
 * so a freshly built instance holds no null at those paths.
 */
namespace Hardwareless.Application.DTOs;

/// <summary>
/// Contact block nested in ClienteFinalDto.Responsavel, with all three strings defaulting to empty.
/// </summary>
public class ResponsavelDto
{
    public string dsc_Email { get; set; } = string.Empty;
    public string dsc_Telefone { get; set; } = string.Empty;
    public string dsc_Nome { get; set; } = string.Empty;
}

/// <summary>
/// Client fields keep dt_ dates as plain strings, and ind_Status is a string defaulting to "1".
/// </summary>
public class ClienteDto
{
    public string dsc_CNPJ { get; set; } = string.Empty;
    public string dsc_RazaoSocial { get; set; } = string.Empty;
    public string dsc_Email { get; set; } = string.Empty;
    public string dsc_Telefone { get; set; } = string.Empty;
    public string dsc_CEP { get; set; } = string.Empty;
    public string dsc_Logradouro { get; set; } = string.Empty;
    public string dsc_Numero { get; set; } = string.Empty;
    public string dsc_Bairro { get; set; } = string.Empty;
    public string dsc_Cidade { get; set; } = string.Empty;
    public string dsc_UF { get; set; } = string.Empty;
    public string dsc_Pais { get; set; } = string.Empty;
    public string dsc_Observacao { get; set; } = string.Empty;
    public string dt_Cadastro { get; set; } = string.Empty;
    public string dt_Atualizacao { get; set; } = string.Empty;
    public string ind_Status { get; set; } = "1";
}

/// <summary>
/// Has the same fields as ClienteDto plus Responsavel. Here dt_Cadastro defaults to "--" instead of
/// an empty string, so an unset value reads as that placeholder.
/// </summary>
public class ClienteFinalDto
{
    public ResponsavelDto Responsavel { get; set; } = new();
    public string dsc_CNPJ { get; set; } = string.Empty;
    public string dsc_RazaoSocial { get; set; } = string.Empty;
    public string dsc_Email { get; set; } = string.Empty;
    public string dsc_Telefone { get; set; } = string.Empty;
    public string dsc_CEP { get; set; } = string.Empty;
    public string dsc_Logradouro { get; set; } = string.Empty;
    public string dsc_Numero { get; set; } = string.Empty;
    public string dsc_Bairro { get; set; } = string.Empty;
    public string dsc_Cidade { get; set; } = string.Empty;
    public string dsc_UF { get; set; } = string.Empty;
    public string dsc_Pais { get; set; } = string.Empty;
    public string dsc_Observacao { get; set; } = string.Empty;
    public string dt_Cadastro { get; set; } = "--";
    public string dt_Atualizacao { get; set; } = string.Empty;
    public string ind_Status { get; set; } = "1";
}

/// <summary>
/// Links one value to its parameter, license and module through the id_ fields. Parametros is typed
/// object, so its shape is left to whatever fills it.
/// </summary>
public class ValorParametroDto
{
    public int id_Valor { get; set; }
    public int id_Parametro { get; set; }
    public int id_Licenca { get; set; }
    public int id_Modulo { get; set; }
    public string dsc_Valor { get; set; } = string.Empty;
    public object? Parametros { get; set; }
    public string dt_Cadastro { get; set; } = string.Empty;
    public string dt_Atualizacao { get; set; } = string.Empty;
}

public class ParametroDto
{
    public int id_Parametro { get; set; }
    public string dsc_Descricao { get; set; } = string.Empty;
    public string dt_Cadastro { get; set; } = string.Empty;
    public string dt_Atualizacao { get; set; } = string.Empty;
    public string ind_Status { get; set; } = "1";
    /// <summary>
    /// Each parameter carries a single value object rather than a list, and it starts as an empty
    /// instance.
    /// </summary>
    public ValorParametroDto valor { get; set; } = new();
}

public class ModuloDto
{
    public int id_Modulo { get; set; }
    public string dsc_NomeModulo { get; set; } = string.Empty;
    public string dsc_Observacao { get; set; } = string.Empty;
    public string dsc_Versao { get; set; } = string.Empty;
    public string dt_Cadastro { get; set; } = string.Empty;
    public string dt_Atualizacao { get; set; } = string.Empty;
    public string ind_Status { get; set; } = "1";
    public List<ParametroDto> parametros { get; set; } = new();
}

/// <summary>
/// Here ind_Status is an int defaulting to 1, while the nested types keep ind_Status as the string
/// "1". Code comparing statuses across these types must handle both forms.
/// </summary>
public class LicencaDetalhesDto
{
    public int id_Licenca { get; set; }
    public string dsc_NumeroLicenca { get; set; } = string.Empty;
    public ClienteDto cliente { get; set; } = new();
    public int id_Sistema { get; set; }
    public string dt_Criacao { get; set; } = string.Empty;
    public string dt_Validade { get; set; } = string.Empty;
    public string dsc_Observacao { get; set; } = string.Empty;
    public string dt_Atualizacao { get; set; } = string.Empty;
    public int ind_Status { get; set; } = 1;
    public string dsc_IdServidor { get; set; } = string.Empty;
    public List<ModuloDto> modulos { get; set; } = new();
    public ClienteFinalDto clienteFinal { get; set; } = new();
}

/// <summary>
/// DataVencimento is nullable, so a license may be loaded with no expiry date.
/// </summary>
public class CarregarLicencaDto
{
    public string NumeroLicenca { get; set; } = string.Empty;
    public int QuantidadeEquipamentos { get; set; }
    public DateTime? DataVencimento { get; set; }
}

/// <summary>
/// Unlike CarregarLicencaDto, it adds an Id and a non-nullable DataCarregamento. Expirada is a
/// stored flag that this class does not compute from DataVencimento.
/// </summary>
public class LicencaInfoDto
{
    public int Id { get; set; }
    public string NumeroLicenca { get; set; } = string.Empty;
    public int QuantidadeEquipamentos { get; set; }
    public DateTime DataCarregamento { get; set; }
    public DateTime? DataVencimento { get; set; }
    public bool Expirada { get; set; }
}
