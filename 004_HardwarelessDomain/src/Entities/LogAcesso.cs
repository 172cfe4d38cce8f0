/*
 * Maps one row of table LogAcesso, an access record whose key lacNumero is generated by the
 * database. Each row holds PINs, the internal number, date and time as short strings, and several
 * numeric codes. Properties marked NotMapped are never stored and carry extra data for building
 * events.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Hardwareless.Domain.Entities;

[Table("LogAcesso")]
public class LogAcesso
{
    [Key]
    [DatabaseGenerated(DatabaseGeneratedOption.Identity)]
    [Column("lacNumero")]
    public int LacNumero { get; set; }

    [Column("PIN")]
    [MaxLength(20)]
    public string? PIN { get; set; }

    [Column("ideNumInterno")]
    [MaxLength(20)]
    public string? IdeNumInterno { get; set; }

    /// <summary>
    /// Date and time are kept as strings capped at eight and six characters.
    /// </summary>
    [Column("lacData")]
    [MaxLength(8)]
    public string? LacData { get; set; }

    [Column("lacHora")]
    [MaxLength(6)]
    public string? LacHora { get; set; }

    [Column("lacQtdCreditos")]
    public int? LacQtdCreditos { get; set; }

    [Column("conNumero")]
    public byte? ConNumero { get; set; }

    [Column("estNumero")]
    public byte? EstNumero { get; set; }

    /// <summary>
    /// Every new record starts with ResTipo 1 unless a value is set.
    /// </summary>
    [Column("resTipo")]
    public byte? ResTipo { get; set; } = 1;

    [Column("resNumero")]
    public Int16? ResNumero { get; set; }

    [Column("ambNumero")]
    public Int16? AmbNumero { get; set; }

    /// <summary>
    /// A nullable long, kept alongside the separate date and time strings.
    /// </summary>
    [Column("lacTimestamp")]
    public long? LacTimestamp { get; set; }

    [Column("PINAutorizador")]
    [MaxLength(20)]
    public string? PINAutorizador { get; set; }

    [Column("PINApresentante")]
    [MaxLength(20)]
    public string? PINApresentante { get; set; }

    [Column("lacObservacao")]
    [MaxLength(1000)]
    public string? LacObservacao { get; set; }

    // Propriedades adicionais para geracao de Eventos
    [NotMapped]
    public string? Nome { get; set; } = string.Empty;
    /// <summary>
    /// DarBaixa starts false and AcessoRealizado has no initialiser, so both start false on every
    /// new instance.
    /// </summary>
    [NotMapped]
    public bool DarBaixa { get; set; } = false;
    [NotMapped]
    public bool AcessoRealizado { get; set; }
    [NotMapped]
    public string Foto { get; set; } = string.Empty;
    [NotMapped]
    public string Area { get; set; } = string.Empty;
    /// <summary>
    /// Nullable, yet it starts as an empty string.
    /// </summary>
    [NotMapped]
    public string? EquipamentoFacial { get; set; } = string.Empty;
    [NotMapped]
    public string Mensagem { get; set; } = string.Empty;
}
