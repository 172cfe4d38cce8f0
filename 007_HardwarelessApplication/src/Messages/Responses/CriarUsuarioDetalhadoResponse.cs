namespace Hardwareless.Application.Messages.Responses;

/// <summary>
/// Resultado detalhado da criação de um usuário em um equipamento Hardwareless específico.
/// </summary>
public class CriarUsuarioDetalhadoResponse
{
    /// <summary>ID do registro do equipamento Hardwareless no banco de dados local.</summary>
    public long HardwarelessId { get; set; }

    /// <summary>Endereço IP do equipamento Hardwareless.</summary>
    public string HardwarelessIp { get; set; } = string.Empty;

    /// <summary>ID do usuário criado no equipamento (retornado pelo dispositivo).</summary>
    public long UsuarioId { get; set; }

    /// <summary>PIN do usuário cadastrado.</summary>
    public string PIN { get; set; } = string.Empty;

    /// <summary>Mensagem descritiva do resultado da operação.</summary>
    public string Mensagem { get; set; } = string.Empty;

    /// <summary>Mensagem de erro específica do envio de foto (null se foto foi enviada com sucesso ou não houve foto).</summary>
    public string? ErroFoto { get; set; }
}
