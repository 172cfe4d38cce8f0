/*
 * Holds a person's PIN, anti-double-entry flag and environment number.
 */
using System;

namespace Hardwareless.Domain.Entities.Pessoa;

public class Pessoa
{
    public string? PIN { get; set; } = null!;
    public byte? pesAntiDuplaEntrada { get; set; }
    public Int16 ambNumero { get; set; }
}
