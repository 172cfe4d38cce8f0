namespace Hardwareless.Application.DTOs;

/// <summary>
/// DTO contendo ID, IP e descrição de um Hardwareless com acesso confirmado por PIN
/// </summary>
public class HardwarelessAcessoPinDto
{
    /// <summary>
    /// ID do Hardwareless
    /// </summary>
    public int Id { get; set; }

    /// <summary>
    /// IP do Hardwareless
    /// </summary>
    public string Ip { get; set; } = string.Empty;

    /// <summary>
    /// Descrição do Hardwareless
    /// </summary>
    public string Descricao { get; set; } = string.Empty;
}
