/*
 * Maps an access restriction code to a fixed Portuguese message. The value of sistema picks which
 * numbering is used: "TCONNECT" picks one and any other value picks the other. For example, 2 with
 * "TCONNECT" and 2004 otherwise both give "ACESSO REALIZADO".
 */
namespace Hardwareless.Application;

public static class Util
{
    /// <summary>
    /// The sistema comparison is exact and case-sensitive, so null or "tconnect" uses the
    /// non-TCONNECT codes. Any code that matches no branch returns "ENTRADA NEGADA".
    /// </summary>
    public static string RetornarMensagemAcesso(int codigoRestricao, string sistema)
    {
        string mensagem;

        // The branches are checked in order and the first match wins. With "TCONNECT", code 9 hits
        // "REENTRADA NEGADA" first, so "ENTRADA NEGADA POR TEMPO" is returned only for 2140 under
        // the other numbering.
        if (codigoRestricao == (sistema == "TCONNECT"? 1 : 2003))
            mensagem = "ACESSO AUTORIZADO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 2 : 2004))
            mensagem = "ACESSO REALIZADO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 4 : 2103))
            mensagem = "CARTÃO DESCONHECIDO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 6 : 2106))
            mensagem = "CARTÃO DESABILITADO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 5 : 2105))
            mensagem = "CARTÃO EXPIRADO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 11 : 2116))
            mensagem = "HORÁRIO DE ENTRADA ILEGAL";
        else if (codigoRestricao == (sistema == "TCONNECT"? 20 : 2139))
            mensagem = "HORÁRIO INVÁLIDO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 9 : 2113))
            mensagem = "REENTRADA NEGADA";
        else if (codigoRestricao == (sistema == "TCONNECT"? 9 : 2140))
            mensagem = "ENTRADA NEGADA POR TEMPO";
        else if (codigoRestricao == (sistema == "TCONNECT"? 16 : 2134))
            mensagem = "DESISTÊNCIA DE ACESSO";
        else
            mensagem = "ENTRADA NEGADA";

        return mensagem;
    }
}
