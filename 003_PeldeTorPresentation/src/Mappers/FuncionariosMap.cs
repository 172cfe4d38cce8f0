/*
 * Converts employee results, single or list, from the domain layer into presentation models inside
 * the same Result envelope, copying the status code, success flag, messages and count as they are.
 * Each Funcionario's scalar fields are renamed onto FuncionarioModel. Each child collection
 * (photos, cards, documents, accesses, areas, vehicles) is turned into a list and passed to its
 * matching mapper, and photos also receive the person's PIN. A null Dados gives a null Dados, and
 * a null child collection gives a null property rather than an empty list.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Pessoas;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Funcionarios;

namespace PeldeTor.Presentation.Mappers;

public static class FuncionariosMap
{
    /// <summary>
    /// Only Dados and its child collections are null-checked, so the Result passed in must itself
    /// be non-null or the first property read throws NullReferenceException.
    /// </summary>
    public static Result<FuncionarioModel> ToModel(this Result<Funcionario> Funcionario)
    {
        // The child mappers take List arguments, which is why each collection is materialized with
        // ToList before the call.
        var _result = new Result<FuncionarioModel>
        {
            StatusCode = Funcionario.StatusCode,
            Sucesso = Funcionario.Sucesso,
            Mensagens = Funcionario.Mensagens,
            Quantidade = Funcionario.Quantidade,

            Dados = Funcionario.Dados is not null
            ? new FuncionarioModel
            {
                PIN = Funcionario.Dados.PIN,
                Categoria = Funcionario.Dados.id_Categoria,
                Departamento = Funcionario.Dados.id_Departamento,
                Empresa = Funcionario.Dados.id_Empresa,
                AreaAtual = Funcionario.Dados.id_AreaAtual,
                Nome = Funcionario.Dados.dsc_Nome,
                EmpresaVisitante = Funcionario.Dados.dsc_Empresa,
                Ativo = Funcionario.Dados.ind_Ativo,
                Funcao = Funcionario.Dados.dsc_Funcao,
                Observacao = Funcionario.Dados.dsc_Observacao,
                Email = Funcionario.Dados.dsc_Email,
                Telefone = Funcionario.Dados.dsc_Telefone,
                Visitante = Funcionario.Dados.ind_Visitante,
                Fotos = Funcionario.Dados.Fotos is not null ? FotosMap.ToModel(Funcionario.Dados.Fotos.ToList(), Funcionario.Dados.PIN) : null,
                Cartoes = Funcionario.Dados.Cartoes is not null ? CartoesMap.ToModel(Funcionario.Dados.Cartoes.ToList()) : null,
                Documentos = Funcionario.Dados.Documentos is not null ? PessoaDocumentoMap.ToModel(Funcionario.Dados.Documentos.ToList()) : null,
                Acessos = Funcionario.Dados.Acessos is not null ? AcessoMap.ToModel(Funcionario.Dados.Acessos.ToList()) : null,
                Areas = Funcionario.Dados.Areas is not null ? AreasMap.ToModel(Funcionario.Dados.Areas.ToList()) : null,
                Veiculos = Funcionario.Dados.Veiculos is not null ? VeiculoMap.ToModel(Funcionario.Dados.Veiculos.ToList()) : null
            }
            : null,
        };

        return _result;
    }

    /// <summary>
    /// The parameter is named empresas, but it holds employees. Each element gets the same field
    /// set as the single overload, so a field added to one overload must be added to the other as
    /// well. An empty Dados gives an empty list, not null.
    /// </summary>
    public static Result<List<FuncionarioModel>> ToModel(this Result<List<Funcionario>> empresas)
    {
        var _result = new Result<List<FuncionarioModel>>
        {
            StatusCode = empresas.StatusCode,
            Sucesso = empresas.Sucesso,
            Mensagens = empresas.Mensagens,
            Quantidade = empresas.Quantidade,
            Dados = empresas.Dados is not null ?
                empresas.Dados.Select(p => new FuncionarioModel
                {
                    PIN = p.PIN,
                    Categoria = p.id_Categoria,
                    Departamento = p.id_Departamento,
                    Empresa = p.id_Empresa,
                    AreaAtual = p.id_AreaAtual,
                    Nome = p.dsc_Nome,
                    EmpresaVisitante = p.dsc_Empresa,
                    Ativo = p.ind_Ativo,
                    Funcao = p.dsc_Funcao,
                    Observacao = p.dsc_Observacao,
                    Email = p.dsc_Email,
                    Telefone = p.dsc_Telefone,
                    Visitante = p.ind_Visitante,
                    Fotos = p.Fotos is not null ? FotosMap.ToModel(p.Fotos.ToList(), p.PIN) : null,
                    Cartoes = p.Cartoes is not null ? CartoesMap.ToModel(p.Cartoes.ToList()) : null,
                    Documentos = p.Documentos is not null ? PessoaDocumentoMap.ToModel(p.Documentos.ToList()) : null,
                    Acessos = p.Acessos is not null ? AcessoMap.ToModel(p.Acessos.ToList()) : null,
                    Areas = p.Areas is not null ? AreasMap.ToModel(p.Areas.ToList()) : null,
                    Veiculos = p.Veiculos is not null ? VeiculoMap.ToModel(p.Veiculos.ToList()) : null
                }).ToList()
            : null,
        };
        // Quantidade is carried over from the input and is not recounted from the mapped list.
        return _result;
    }
}
