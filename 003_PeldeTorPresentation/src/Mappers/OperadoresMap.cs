/*
 * Three overloads map operators into OperadorModel: a single Result, a Result of a list, and a
 * bare entity used by other mappers such as LogOperacaoMap. All three copy the same fields: name,
 * description, id and the active, coercion, change-password and automatic-function flags.
 * Categories and functions are passed to CategoriaOperadorMap and FuncaoOperadorMap after ToList.
 * A null collection, or a null Dados in the Result forms, becomes null. The two Result overloads
 * repeat the field list inline instead of calling the entity overload, so a field change has to be
 * made in all three places.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Mappers;

internal static class OperadoresMap
{
    /// <summary>
    /// The Result must be non-null, because only Dados and the two child collections are
    /// null-checked.
    /// </summary>
    internal static Result<OperadorModel> ToModel(this Result<Operador> operador)
    {
        var _result = new Result<OperadorModel>
        {
            StatusCode = operador.StatusCode,
            Sucesso = operador.Sucesso,
            Mensagens = operador.Mensagens,
            Quantidade = operador.Quantidade,
            Dados = operador.Dados is not null ?
            new OperadorModel
            {
                Nome = operador.Dados.dsc_Nome,
                Descricao = operador.Dados.dsc_Descricao,
                ID = operador.Dados.id_Operador,
                Ativo = operador.Dados.ind_Ativo,
                Coacao = operador.Dados.ind_Coacao,
                TrocarSenha = operador.Dados.ind_TrocarSenha,
                FuncaoAutomatica = operador.Dados.ind_FuncaoAutomatica,
                Categorias = operador.Dados.CategoriasOperador is not null ? CategoriaOperadorMap.ToModel(operador.Dados.CategoriasOperador.ToList()) : null,

                Funcoes = operador.Dados.FuncoesOperador is not null ? FuncaoOperadorMap.ToModel(operador.Dados.FuncoesOperador.ToList()) : null
            }
            : null,
        };

        return _result;
    }

    /// <summary>
    /// Each operator is mapped with the same assignments as the other overloads, and an empty input
    /// list gives an empty model list.
    /// </summary>
    internal static Result<List<OperadorModel>> ToModel(this Result<List<Operador>> operadores)
    {
        var _result = new Result<List<OperadorModel>>
        {
            StatusCode = operadores.StatusCode,
            Sucesso = operadores.Sucesso,
            Mensagens = operadores.Mensagens,
            Quantidade = operadores.Quantidade,
            Dados = operadores.Dados is not null ?
                operadores.Dados.Select(o => new OperadorModel
                {
                    Nome = o.dsc_Nome,
                    Descricao = o.dsc_Descricao,
                    ID = o.id_Operador,
                    Ativo = o.ind_Ativo,
                    Coacao = o.ind_Coacao,
                    TrocarSenha = o.ind_TrocarSenha,
                    FuncaoAutomatica = o.ind_FuncaoAutomatica,
                    Categorias = o.CategoriasOperador is not null ? CategoriaOperadorMap.ToModel(o.CategoriasOperador.ToList()) : null,
                    Funcoes = o.FuncoesOperador is not null ? FuncaoOperadorMap.ToModel(o.FuncoesOperador.ToList()) : null
                }).ToList()
            : null,
        };
        return _result;
    }

    /// <summary>
    /// There is no null check on operador itself, so callers check before calling, as
    /// LogOperacaoMap does with l.Operador.
    /// </summary>
    internal static OperadorModel ToModel(this Operador operador)
    {
        return new OperadorModel
        {
            Nome = operador.dsc_Nome,
            Descricao = operador.dsc_Descricao,
            ID = operador.id_Operador,
            Ativo = operador.ind_Ativo,
            Coacao = operador.ind_Coacao,
            TrocarSenha = operador.ind_TrocarSenha,
            FuncaoAutomatica = operador.ind_FuncaoAutomatica,
            Categorias = operador.CategoriasOperador is not null ? CategoriaOperadorMap.ToModel(operador.CategoriasOperador.ToList()) : null,
            Funcoes = operador.FuncoesOperador is not null ? FuncaoOperadorMap.ToModel(operador.FuncoesOperador.ToList()) : null
        };
    }
}
