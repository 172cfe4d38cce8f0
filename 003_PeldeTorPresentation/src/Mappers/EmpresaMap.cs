/*
 * Maps company results from the domain layer to presentation models, for one company or for a
 * list. The Result envelope is copied unchanged, and the description, id, active flag and
 * observation fields are renamed.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Empresas;

namespace PeldeTor.Presentation.Mappers;

internal static class EmpresaMap
{

    internal static Result<EmpresaModel> ToModel(this Result<Empresa> empresa)
    {
        return new Result<EmpresaModel>
        {
            StatusCode = empresa.StatusCode,
            Sucesso = empresa.Sucesso,
            Mensagens = empresa.Mensagens,
            Quantidade = empresa.Quantidade,
            Dados = empresa.Dados == null ? null : new EmpresaModel
            {
                Descricao = empresa.Dados.dsc_Empresa,
                ID = empresa.Dados.id_Empresa,
                Ativo = empresa.Dados.ind_Ativo,
                Observacao = empresa.Dados.dsc_Observacao
            }
        };
    }

    internal static Result<List<EmpresaModel>> ToModel(this Result<List<Empresa>> empresas)
    {
        return new Result<List<EmpresaModel>>
        {
            StatusCode = empresas.StatusCode,
            Sucesso = empresas.Sucesso,
            Mensagens = empresas.Mensagens,
            Quantidade = empresas.Quantidade,
            Dados = empresas.Dados == null ? null : empresas.Dados
            .Select(e => new EmpresaModel
            {
                Descricao = e.dsc_Empresa,
                ID = e.id_Empresa,
                Ativo = e.ind_Ativo,
                Observacao = e.dsc_Observacao,
            }).ToList()
        };
    }
}
