/*
 * Schedule definition for RequestScheduleAdd: a Descricao string, a short for each of Domingo to
 * Sabado and for Feriado and DuplaEntrada, and two hour strings.
 */
namespace MilaVan.Domain.Requests.RequestScheduleAdd;

public interface IScheduleAddRequest
{
    string Descricao { get; set; }
    short Domingo { get; set; }
    short Segunda { get; set; }
    short Terca { get; set; }
    short Quarta { get; set; }
    short Quinta { get; set; }
    short Sexta { get; set; }
    short Sabado { get; set; }
    short Feriado { get; set; }
    short DuplaEntrada { get; set; }
    /// <summary>
    /// HoraInicial and HoraFinal are plain strings, with no format or ordering check here; the
    /// index goes to RequestScheduleAdd as a separate argument.
    /// </summary>
    string HoraInicial { get; set; }
    string HoraFinal { get; set; }
}

public class ScheduleAddRequest : IScheduleAddRequest
{
    public string Descricao { get; set; }
    public short Domingo { get; set; }
    public short Segunda { get; set; }
    public short Terca { get; set; }
    public short Quarta { get; set; }
    public short Quinta { get; set; }
    public short Sexta { get; set; }
    public short Sabado { get; set; }
    public short Feriado { get; set; }
    public short DuplaEntrada { get; set; }
    public string HoraInicial { get; set; }
    public string HoraFinal { get; set; }
}
