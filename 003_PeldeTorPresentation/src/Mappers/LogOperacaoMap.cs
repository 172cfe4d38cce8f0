/*
 * Turns operation-log results into report models, keeping the function as its raw id and mapping
 * the operator through the Operador entity overload in OperadoresMap.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Relatorios;

namespace PeldeTor.Presentation.Mappers;

internal static class LogOperacaoMap
{
    internal static Result<List<LogOperacaoModel>> ToModel(this Result<List<LogOperacao>> logs)
    {
        // An entry whose Operador is null keeps a null Operador in the model. A null Dados becomes
        // null, with the envelope fields copied unchanged.
        var _result = new Result<List<LogOperacaoModel>>
        {
            StatusCode = logs.StatusCode,
            Dados = logs.Dados is not null ?
                logs.Dados.Select(l => new LogOperacaoModel
                {
                    ID = l.id_LogOperacao,
                    Operador = l.Operador is not null ? l.Operador.ToModel() : null,
                    Funcao = l.id_Funcao,
                    Data = l.dt_Operacao,
                    Hora = l.hr_Operacao,
                    Descricao = l.dsc_Operacao
                })
                .ToList()
                : null,

            Mensagens = logs.Mensagens,
            Sucesso = logs.Sucesso,
            Quantidade = logs.Quantidade,
        };
        return _result;
    }
}
