/*
 * Maps department results from the domain layer to presentation models, for a single department
 * and for a list. The Result envelope fields are kept as they are, and only the description, id
 * and active flag are translated.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Departamentos;

namespace PeldeTor.Presentation.Mappers;

internal static class DepartamentosMap
{

    internal static Result<DepartamentoModel> ToModel(this Result<Departamento> departamento)
    {
        return new Result<DepartamentoModel>
        {
            StatusCode = departamento.StatusCode,
            Sucesso = departamento.Sucesso,
            Mensagens = departamento.Mensagens,
            Quantidade = departamento.Quantidade,
            Dados = departamento.Dados == null ? null : new DepartamentoModel
            {
                Descricao = departamento.Dados.dsc_Departamento,
                ID = departamento.Dados.id_Departamento,
                Ativo = departamento.Dados.ind_Ativo
            }
        };
    }

    internal static Result<List<DepartamentoModel>> ToModel(this Result<List<Departamento>> departamentos)
    {
        return new Result<List<DepartamentoModel>>
        {
            StatusCode = departamentos.StatusCode,
            Sucesso = departamentos.Sucesso,
            Mensagens = departamentos.Mensagens,
            Quantidade = departamentos.Quantidade,
            Dados = departamentos.Dados == null ? null : departamentos.Dados
            .Select(c => new DepartamentoModel
            {
                Descricao = c.dsc_Departamento,
                ID = c.id_Departamento,
                Ativo = c.ind_Ativo
            }).ToList()
        };
    }
}
