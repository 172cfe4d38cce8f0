/*
 * Turns access-log results into report models, flattening each entry's area and message entities
 * into their description strings and mapping the person and card through their own ToModel
 * extensions.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Relatorios;

namespace PeldeTor.Presentation.Mappers;

internal static class LogAcessoMap
{
    internal static Result<List<LogAcessoModel>> ToModel(this Result<List<LogAcesso>> logs)
    {
        // Pessoa and Cartao may be absent and then become null. Area and Mensagem are read without
        // a check, so every log must arrive with both loaded.
        var _result = new Result<List<LogAcessoModel>>
        {
            StatusCode = logs.StatusCode,
            Dados = logs.Dados is not null ?
                logs.Dados.Select(l => new LogAcessoModel
                {
                    ID = l.id_LogAcesso,
                    Pessoa = l.Pessoa is not null ? l.Pessoa.ToModel() : null,
                    Cartao = l.Cartao is not null ? l.Cartao.ToModel() : null,
                    Area = l.Area.dsc_Area,
                    Data = l.dt_Acesso,
                    Hora = l.hr_Acesso,
                    Mensagem = l.Mensagem.dsc_Mensagem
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
