/*
 * Maps table HardwarelessLinkPortalAmbiente, linking one portal of a device to an environment
 * number under its own Id key.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Hardwareless.Domain.Entities;

[Table("HardwarelessLinkPortalAmbiente")]
public class HardwarelessLinkPortalAmbiente
{
    [Key]
    [Column("Id")]
    public int Id { get; set; }
    [Column("IdHardwareless")]
    public int IdHardwareless { get; set; }
    [Column("PortalId")]
    public byte PortalId { get; set; }

    [Column("AmbNumero")]
    public Int16 AmbNumero { get; set; }
    /// <summary>
    /// These three flags have no Column attribute, so their column names come from the property
    /// names.
    /// </summary>
    public bool PassagemAuto { get; set; }
    public bool BaixaVisitante { get; set; }
    public bool BaixaProvisorio { get; set; }
}
