/*
 * Holds the data of one access event sent out through
 * IEventoTConnectHttpService.EnviarEventoAsync, with AcessoRealizado telling whether the access
 * took place.
 */
namespace Hardwareless.Application.DTOs;

/// <summary>
/// Evento enviado ao TConnect.
/// </summary>
public class EventoTConnect
{
    public string? PIN { get; set; }
    public string? Nome { get; set; }
    public string? Cartao { get; set; }
    public string? Area { get; set; }
    public string? Foto { get; set; }
    public string? EquipamentoFacial { get; set; }
    public bool AcessoRealizado { get; set; }
    public string? Mensagem { get; set; }
}
