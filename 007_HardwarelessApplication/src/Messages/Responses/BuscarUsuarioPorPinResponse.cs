namespace Hardwareless.Application.Messages.Responses;

/// <summary>
/// Representa o resultado da busca de um usuário por PIN em um equipamento Hardwareless.
/// </summary>
public class BuscarUsuarioPorPinResponse
{
    /// <summary>ID do equipamento Hardwareless consultado.</summary>
    public long HardwarelessId { get; set; }

    /// <summary>Descrição amigável do equipamento.</summary>
    public string HardwarelessDescricao { get; set; } = string.Empty;

    /// <summary>IP do equipamento consultado.</summary>
    public string HardwarelessIp { get; set; } = string.Empty;

    /// <summary>Indica se o equipamento está online e respondeu à consulta.</summary>
    public bool Online { get; set; }

    /// <summary>Indica se o equipamento retornou resultados válidos na consulta.</summary>
    public bool Cadastrado { get; set; }

    /// <summary>ID do usuário no equipamento (null se não encontrado).</summary>
    public long? UsuarioId { get; set; }

    /// <summary>Nome do usuário no equipamento (null se não encontrado).</summary>
    public string? UsuarioNome { get; set; }

    /// <summary>Indica se o usuário possui foto cadastrada no equipamento.</summary>
    public bool TemFoto { get; set; }

    /// <summary>Mensagem descritiva em português sobre o resultado da consulta.</summary>
    public string Mensagem { get; set; } = string.Empty;
}
