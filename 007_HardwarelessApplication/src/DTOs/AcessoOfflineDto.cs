namespace Hardwareless.Application.DTOs;

/// <summary>
/// Representa um acesso registrado pelo equipamento no log offline.
/// </summary>
public class AcessoOfflineDto
{
    /// <summary>ID sequencial no log offline do equipamento.</summary>
    public long Id { get; set; }

    /// <summary>Timestamp Unix do acesso.</summary>
    public long Timestamp { get; set; }

    /// <summary>Código do evento de acesso.</summary>
    public int Event { get; set; }

    /// <summary>
    /// All three are null unless the log entry carries that credential, and several may be set at
    /// once.
    /// </summary>
    public long? UserId { get; set; }
    public string? CardValue { get; set; }
    public string? QrcodeValue { get; set; }
}
