/*
 * A flat row of everything one access check reads at once: identifier state, the card holder's and
 * presenter's PINs, the device with its relay time and flags, environment and person
 * anti-double-entry settings, and a time window with one byte flag per weekday. The non-nullable
 * strings are initialised with null! and so stay null until filled.
 */
namespace Hardwareless.Domain.Entities;

public class DadosValidacaoAcesso
{
    // ===== DADOS DO IDENTIFICADOR =====
    public string IdeNumInterno { get; set; } = null!;
    public byte IdeHabilitado { get; set; }
    public string IdeValidade { get; set; } = null!;
    public byte IdeCategoria { get; set; }

    public string PIN { get; set; } = null!;
    /// <summary>
    /// Nullable yet initialised with null!, so it starts as null.
    /// </summary>
    public string? PINApresentante { get; set; } = null!;

    public int? EquipamentoId { get; set; }
    public string? EquipamentoIp { get; set; }
    public string? EquipamentoDescricao { get; set; }

    /// <summary>
    /// Kept apart from PesAmbNumero below, so these two environment numbers can differ.
    /// </summary>
    public Int16? AmbNumero { get; set; }

    public bool EquipamentoSecBox { get; set; }
    public int TempoRele { get; set; }

    // ===== AMBIENTE =====
    public string? AmbDescricao { get; set; }

    public byte? AmbAntiDuplaEntrada { get; set; }

    public byte? PesAntiDuplaEntrada { get; set; }
    // ===== PESSOAS AMBIENTES =====
    public Int16? PesAmbNumero { get; set; }

    // ===== FAIXA HORÁRIA =====
    public string? FxhEntInicial { get; set; }
    public string? FxhEntFinal { get; set; }
    /// <summary>
    /// Seven nullable byte day flags, paired with the nullable start and end strings above.
    /// </summary>
    public byte? FxhDom { get; set; }
    public byte? FxhSeg { get; set; }
    public byte? FxhTer { get; set; }
    public byte? FxhQua { get; set; }
    public byte? FxhQui { get; set; }
    public byte? FxhSex { get; set; }
    public byte? FxhSab { get; set; }

    public bool EquipamentoBaixaProvisorio { get; set; }
    public bool EquipamentoBaixaVisitante { get; set; }
    public bool EquipamentoPassagemAuto { get; set; }
}
