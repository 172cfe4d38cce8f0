namespace Hardwareless.Domain.Enums;
/// <summary>
/// Access result codes with their numeric values; the values are fixed and must not be renumbered.
/// </summary>
public enum CodigoRetricaoSOLSARENEnum
{
    AcessoAutorizado = 2003,
    AcessoRealizado = 2004,

    CartaoDesconhecido = 2103,
    CartaoExpirado = 2105,
    CartaoDesabilitado = 2106,

    ReentradaNegada = 2113,
    HorarioEntradaIlegal = 2116,

    EntradaNegada = 2119,
    DesistenciaAcesso = 2134,

    HorarioInvalido = 2139,

    /// <summary>
    /// A entrada foi negada devido ao tempo de espera definido no cadastro do portal.
    /// Ocorrente em portais com identificação por PIN ou Proximidade.
    /// </summary>
    EntradaNegadaPorTempo = 2140

}
