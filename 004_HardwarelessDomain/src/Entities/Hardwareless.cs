/*
 * Describes an access device: its connection credentials, enabled reading modes, model byte, relay
 * time and the server it reports to, with defaults applied on construction. Properties marked
 * NotMapped, including the Portal list and the session, are left out of the database mapping and
 * must be filled by other code. Portal holds one portal's link to an environment, together with
 * its own passage and checkout flags.
 */
using System.ComponentModel.DataAnnotations.Schema;

namespace Hardwareless.Domain.Entities;

public class Hardwareless
{
    public int Id { get; set; }
    public string Descricao { get; set; } = string.Empty;
    public bool Habilitado { get; set; } = true;
    public string Ip { get; set; } = "192.168.1.100";
    public string Usuario { get; set; } = "admin";
    public string Senha { get; set; } = "admin";

    public bool Face { get; set; } = true;
    public bool Proximidade { get; set; } = true;
    public bool QrCode { get; set; } = true;
    public byte IdModelo { get; set; } = 1;
    public bool SecBox { get; set; } = true;
    public int TempoRele { get; set; } = 5;
    public string IpServer { get; set; } = "192.168.1.10";
    public int PortaServer { get; set; } = 16500;
    public string EmpNumero { get; set; } = "1";
    public bool Template { get; set; } = false;

    /// <summary>
    /// The same three flags also exist on each Portal, so the device-level values are separate from
    /// the per-portal ones.
    /// </summary>
    [NotMapped]
    public bool PassagemAuto { get; set; } = false;
    [NotMapped]
    public bool BaixaVisitante { get; set; } = false;
    [NotMapped]
    public bool BaixaProvisorio { get; set; } = false;

    [NotMapped]
    public List<Portal> Portais { get; set; } = new List<Portal>();

    #region Propriedades Não Mapeadas
    [NotMapped]
    public virtual string? Sessao { get; set; }
    #endregion
}

public class Portal
{
    /// <summary>
    /// A byte holds only 0 to 255, while Hardwareless.Id is an int.
    /// </summary>
    public byte IdHardwareless { get; set; }
    public byte PortalId { get; set; }
    public string PIN { get; set; } = string.Empty;
    public bool habilitado { get; set; }
    public Int16 ambNumero { get; set; }
    public bool PassagemAuto { get; set; }

    public bool BaixaVisitante { get; set; }

    public bool BaixaProvisorio { get; set; }

}
