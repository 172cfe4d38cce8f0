namespace Hardwareless.Application.Messages.Responses;

/// <summary>
/// Resultado da operação de limpeza de todos os cadastros de um equipamento Hardwareless.
/// </summary>
public class LimparCadastrosResponse
{
    /// <summary>ID do equipamento Hardwareless que foi limpo.</summary>
    public int HardwarelessId { get; set; }

    /// <summary>Descrição amigável do equipamento.</summary>
    public string HardwarelessDescricao { get; set; } = string.Empty;

    /// <summary>Endereço IP do equipamento Hardwareless.</summary>
    public string HardwarelessIp { get; set; } = string.Empty;

    /// <summary>Indica se o equipamento estava online no momento da operação.</summary>
    public bool Online { get; set; }

    /// <summary>Quantidade de usuários deletados.</summary>
    public int UsuariosDeletados { get; set; }

    /// <summary>Quantidade de regras de acesso deletadas remotamente no equipamento.</summary>
    public int AccessRulesDeletadas { get; set; }

    /// <summary>Quantidade de time zones deletadas remotamente no equipamento.</summary>
    public int TimeZonesDeletados { get; set; }

    /// <summary>Quantidade de time spans deletadas remotamente no equipamento.</summary>
    public int TimeSpansDeletados { get; set; }

    /// <summary>Quantidade de user groups deletados remotamente no equipamento.</summary>
    public int UserGroupsDeletados { get; set; }

    /// <summary>Mensagem descritiva em português sobre o resultado da operação.</summary>
    public string Mensagem { get; set; } = string.Empty;
}
