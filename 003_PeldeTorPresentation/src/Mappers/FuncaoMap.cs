/*
 * Reduces a Result of functions to a login response payload that carries only each function's
 * functional code.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Auth;

namespace PeldeTor.Presentation.Mappers
{
    internal static class FuncaoMap
    {
        /// <summary>
        /// A null Dados gives a null payload. Otherwise Funcoes lists dsc_CodigoFuncional in source
        /// order. Messages, success flag and count are copied from the source.
        /// </summary>
        internal static Result<LoginResponse> ToLoginResponseModel(this Result<List<Funcao>> funcoes) =>
            new()
            {
                Dados = funcoes.Dados is not null ? new LoginResponse
                {
                    Funcoes = funcoes.Dados.Select(f => f.dsc_CodigoFuncional).ToList()
                } : null!,
                Mensagens = funcoes.Mensagens,
                Sucesso = funcoes.Sucesso,
                Quantidade = funcoes.Quantidade                
            };

    }
}
