namespace Hardwareless.Domain.Enums;
/// <summary>
/// Códigos de motivo de acesso para o TConnectHost.
/// WSPC_TCON_DADOS
/// </summary>
public enum CodigoRetricaoTConnectEnum
{
    /// <summary>Acesso solicitado.</summary>
    ACESSO_SOLICITADO = 0,

    /// <summary>
    /// Acesso autorizado.
    /// DEPRECATED: Acesso autorizado. Gerado apenas quando o identificador é enviado via SOLSAREN_REALIZA_ACESSO.
    /// Evento ACESSO_REALIZADO.
    /// </summary>
    ACESSO_AUTORIZADO = 1,

    /// <summary>Acesso realizado. Evento ACESSO_REALIZADO.</summary>
    ACESSO_REALIZADO = 2,

    /// <summary>Acesso negado. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    ACESSO_NEGADO = 3,

    /// <summary>Cartão desconhecido. Evento ACESSO_NAO_IDENTIFICADO.</summary>
    CARTAO_DESCONHECIDO = 4,

    /// <summary>Cartão expirado. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    CARTAO_EXPIRADO = 5,

    /// <summary>Cartão desabilitado. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    CARTAO_DESABILITADO = 6,

    /// <summary>Pessoa desabilitada. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    PESSOA_DESABILITADA = 7,

    /// <summary>Pessoa em férias. Evento PRESENCA_FERIAS.</summary>
    PESSOA_EM_FERIAS = 8,

    /// <summary>Reentrada negada. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    REENTRADA_NEGADA = 9,

    /// <summary>Horário de saída ilegal. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    HORARIO_SAIDA_ILEGAL = 10,

    /// <summary>Horário de entrada ilegal. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    HORARIO_ENTRADA_ILEGAL = 11,

    /// <summary>Cartão não aceito. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    CARTAO_NAO_ACEITO = 12,

    /// <summary>Saída negada. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    SAIDA_NEGADA = 13,

    /// <summary>Entrada negada. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    ENTRADA_NEGADA = 14,

    /// <summary>Cartão em uso. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    CARTAO_EM_USO = 15,

    /// <summary>Desistência de acesso. Evento NAO_IDENTIFICADO.</summary>
    DESISTENCIA_DE_ACESSO = 16,

    /// <summary>Ticket inválido. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    TICKET_INVALIDO = 17,

    /// <summary>Visita finalizada. Evento VISITANTE_FINALIZADO.</summary>
    VISITA_FINALIZADA = 18,

    /// <summary>Visita bloqueada. Evento VISITANTE_BLOQUEIA_ACESSO.</summary>
    VISITA_BLOQUEADA = 19,

    /// <summary>Horário inválido. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    HORARIO_INVALIDO = 20,

    /// <summary>Sem cartão. Evento ACESSO_IDENTIFICADO_NEGADO.</summary>
    SEM_CARTAO = 21,

    /// <summary>Liberação por botoeira. Evento ACESSO_REALIZADO.</summary>
    LIBERACAO_POR_BOTOEIRA = 22
}
