/*
 * Maps a row of table FaixasHorarias through data annotations: an int key, optional entry start
 * and end strings, and seven byte day flags.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Hardwareless.Domain.Entities;

[Table("FaixasHorarias")]
public class FaixaHoraria
{
    [Key]
    [Column("fxhNumero")]
    public int fxhNumero { get; set; }

    [Column("fxhEntInicial")]
    public string? fxhEntInicial { get; set; }

    [Column("fxhEntFinal")]
    public string? fxhEntFinal { get; set; }

    /// <summary>
    /// The day flags here are non-nullable, unlike their nullable copies in DadosValidacaoAcesso,
    /// so they cannot hold null.
    /// </summary>
    [Column("fxhDom")]
    public byte fxhDom { get; set; }

    [Column("fxhSeg")]
    public byte fxhSeg { get; set; }

    [Column("fxhTer")]
    public byte fxhTer { get; set; }

    [Column("fxhQua")]
    public byte fxhQua { get; set; }

    [Column("fxhQui")]
    public byte fxhQui { get; set; }

    [Column("fxhSex")]
    public byte fxhSex { get; set; }

    [Column("fxhSab")]
    public byte fxhSab { get; set; }
}
