/*
 * Holds an environment's number, description and two byte flags, all nullable.
 */
namespace Hardwareless.Domain.Entities;

public class Ambiente
{
    public Int16? AmbNumero { get; set; }
    public string? AmbDescricao { get; set; }
    public byte? AmbHabilitado { get; set; }

    public byte? AmbAntiDuplaEntrada { get; set; }
}
