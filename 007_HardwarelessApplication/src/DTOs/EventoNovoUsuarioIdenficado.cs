/*
 * Carries one identification event as a flat set of snake_case fields. Flags such as duress and
 * user_has_image are typed int, and time is a long. IModoOnlineService.ValidarAcesso receives it
 * together with the source IP.
 */
namespace Hardwareless.Application.DTOs;

public class EventoNovoUsuarioIdenficado
{
    public string? block_read_data { get; set; }
    public int block_read_error { get; set; }
    public string? card_value { get; set; }
    public string? device_id { get; set; }
    public int duress { get; set; }
    /// <summary>
    /// The @ prefix lets the C# keyword event serve as a property name. The prefix is not part of
    /// the name itself, so the property is still called event.
    /// </summary>
    public int @event { get; set; }
    public string? identifier_id { get; set; }
    public int log_type_id { get; set; }
    public string? password { get; set; }
    public string? pin_value { get; set; }
    public string? portal_id { get; set; }
    public string? qrcode_value { get; set; }
    public string? registration { get; set; }
    public string? remote_interlock_state { get; set; }
    public long time { get; set; }
    public string? uhf_tag { get; set; }
    public int user_has_image { get; set; }
    public string? user_id { get; set; }
    public string? user_name { get; set; }
    public string? uuid { get; set; }
}
