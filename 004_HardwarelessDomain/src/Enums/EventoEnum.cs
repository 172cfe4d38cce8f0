/*
 * Lists event kinds numbered 1 to 15, covering device and identification failures, access
 * outcomes, pending states, no response and intercom access.
 */
namespace Hardwareless.Domain.Enums;

public enum EventoEnum
{
    HardwarelessInvalido = 1,
    IdentificacaoInvalida = 2,
    NaoIdentificado = 3,
    IdentificacaoPendente = 4,
    TempoIdentificacaoInvalida = 5,
    AcessoNegado = 6,
    AcessoConcedido = 7,
    AcessoPendente = 8,
    UsuarioNaoAdmin = 9,
    AcessoNaoIdentificado = 10,
    AcessoViaRex = 11,
    AcessoInterfaceWebDispositivo = 12,
    DesistenciaAcesso = 13,
    SemResposta = 14,
    AcessoInterfonia = 15
}
