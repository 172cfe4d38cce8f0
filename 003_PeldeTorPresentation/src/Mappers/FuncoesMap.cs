/*
 * Maps a result holding a list of job functions into FuncaoModel items, keeping the envelope
 * fields and turning a null Dados into null.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Funções;

namespace PeldeTor.Presentation.Mappers;

internal static class FuncoesMap
{
    /// <summary>
    /// The parameter is named operadores, but it holds functions. Each function's code,
    /// description, id and active flag are copied one to one, and an empty input list gives an
    /// empty output list.
    /// </summary>
    internal static Result<List<FuncaoModel>> ToModel(this Result<List<Funcao>> operadores)
    {
        var _result = new Result<List<FuncaoModel>>
        {
            StatusCode = operadores.StatusCode,
            Sucesso = operadores.Sucesso,
            Mensagens = operadores.Mensagens,
            Quantidade = operadores.Quantidade,
            Dados = operadores.Dados is not null ?
                operadores.Dados.Select(o => new FuncaoModel
                {
                    CodigoFuncional = o.dsc_CodigoFuncional,
                    Descricao = o.dsc_Funcao,
                    ID = o.id_Funcao,
                    Ativo = o.ind_Ativo,
                }).ToList()
            : null
        };

        return _result;
    }
}
