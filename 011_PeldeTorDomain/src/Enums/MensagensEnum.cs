/*
 * Message codes numbered from zero in the declared order, so inserting a member shifts every later
 * value. Any stored number would then read as a different code.
 */
namespace PeldeTor.Domain.Enums
{
    public enum MensagensEnum
    {
        ACESSO_SOLICITADO,
        ACESSO_AUTORIZADO,
        ACESSO_REALIZADO,
        ACESSO_NEGADO,
        CARTAO_DESCONHECIDO,
        CARTAO_EXPIRADO,
        CARTAO_DESABILITADO,
        PESSOA_DESABILITADA,
        PESSOA_EM_FERIAS,
        REENTRADA_NEGADA,
        HORARIO_SAIDA_ILEGAL,
        HORARIO_ENTRADA_ILEGAL,
        CARTAO_NAO_ACEITO,
        SAIDA_NEGADA,
        ENTRADA_NEGADA,
        CARTAO_EM_USO,
        DESISTENCIA_DE_ACESSO,
        TICKET_INVALIDO,
        VISITA_FINALIZADA,
        VISITA_BLOQUEADA,
        HORARIO_INVALIDO,
        SEM_CARTAO,
        LIBERACAO_POR_BOTOEIRA
    }
}
