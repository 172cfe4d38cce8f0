using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Hardwareless.Domain.Entities;

/// <summary>
/// Links a person PIN to the facial id assigned by the reader; the PIN is the key, so one PIN holds
/// one facial id.
/// </summary>
[Table("HardwarelessLinkPinIdFacialControlId")]
public class HardwarelessLinkPinIdFacial
{
    /// <summary>
    /// PIN da pessoa
    /// </summary>
    [Key]
    [Column("PIN")]
    [MaxLength(20)]
    public string PIN { get; set; }

    /// <summary>
    /// ID Facial gerado pelo ControlId
    /// </summary>
    [Column("IdFacialControlId")]
    public long IdFacialControlId { get; set; }

    /// <summary>
    /// Equipamento onde a pessoa foi cadastrada (opcional)
    /// </summary>
    [Column("EquipamentoId")]
    public int? EquipamentoId { get; set; }

    /// <summary>
    /// Data/hora da criação do registro
    /// </summary>
    [Column("DataCriacao")]
    public DateTime DataCriacao { get; set; } = DateTime.Now;

    /// <summary>
    /// Data/hora da última atualização
    /// </summary>
    [Column("DataAtualizacao")]
    public DateTime? DataAtualizacao { get; set; }
}
