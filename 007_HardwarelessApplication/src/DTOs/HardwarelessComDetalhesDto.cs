/*
 * Combines a device's stored settings with its linked portal records and its status for listing.
 * IHardwarelessService returns it from ListarTodosComDetalhesAsync and
 * BuscarPorIdComDetalhesAsync.
 */
using Hardwareless.Domain.Entities;

namespace Hardwareless.Application.DTOs;

/// <summary>
/// DTO para retornar Hardwareless com detalhes dos portais vinculados
/// </summary>
public class HardwarelessComDetalhesDto
{
    public int Id { get; set; }
    public string Descricao { get; set; } = string.Empty;
    public string Ip { get; set; } = string.Empty;
    public string Usuario { get; set; } = string.Empty;
    public string Senha { get; set; } = string.Empty;
    public bool Habilitado { get; set; }
    public bool Face { get; set; }
    public bool Proximidade { get; set; }
    public bool QrCode { get; set; }
    public bool Template { get; set; }
    /// <summary>
    /// Typed as a byte, so it only holds values from 0 to 255.
    /// </summary>
    public byte IdModelo { get; set; }
    public bool SecBox { get; set; }
    public int TempoRele { get; set; }
    public int PortaServer { get; set; }
    /// <summary>
    /// Starts as an empty list, so a device with no linked portals yields an empty collection
    /// rather than null.
    /// </summary>
    public List<HardwarelessLinkPortalAmbiente> Portais { get; set; } = new();
    public bool Online { get; set; }
    public int QuantidadeUsuarios { get; set; }
    public string? MensagemStatus { get; set; }
    public string IpServer { get; set; } = string.Empty;
    public string EmpNumero { get; set; } = string.Empty;
}
