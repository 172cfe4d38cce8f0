/*
 * Maps table Identificadores: an identifier keyed by its internal number and tied to a PIN, with a
 * nullable category, enabled flag and validity.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Hardwareless.Domain.Entities;

[Table("Identificadores")]
public class Identificador
{
    [Column("ideCategoria")]
    public byte? IdeCategoria { get; set; }

    [Column("ideHabilitado")]
    public byte? IdeHabilitado { get; set; }

    /// <summary>
    /// Validity is held as a string of at most eight characters.
    /// </summary>
    [Column("ideValidade")]
    [MaxLength(8)]
    public string? IdeValidade { get; set; }

    [Column("PIN")]
    [MaxLength(20)]
    public string? PIN { get; set; }

    [Key]
    [Column("ideNumInterno")]
    [MaxLength(20)]
    public string IdeNumInterno { get; set; } = string.Empty;
}
