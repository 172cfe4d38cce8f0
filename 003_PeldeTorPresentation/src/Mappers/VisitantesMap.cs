/*
 * Builds VisitanteModel responses from domain Visitante records, either a single record or a list,
 * each inside a Result. Besides the scalar fields, each visitor's Fotos, Cartoes, Documentos,
 * Acessos, Areas and Veiculos collections are handed to the matching mapper, including the
 * AcessoMap and AreasMap list overloads. The nested output therefore follows those mappers' field
 * sets. StatusCode, Sucesso, Mensagens and Quantidade are copied unchanged.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Visitantes;

namespace PeldeTor.Presentation.Mappers
{
    public static class VisitantesMap
    {
        /// <summary>
        /// Scalar fields come straight from the record's id_, dsc_ and ind_ properties. The
        /// #nullable disable region turns off nullable warnings for these assignments, so a null in
        /// the source reaches the model without a compiler warning.
        /// </summary>
        public static Result<VisitanteModel> ToModel(this Result<PeldeTor.Domain.Models.Pessoas.Visitante> Visitante)
        {
            // Each child collection is null-checked, turned into a list with ToList because the
            // AcessoMap and AreasMap overloads used here take a List, and then mapped. A null
            // collection stays null and an empty one becomes an empty list. Only Fotos also
            // receives the visitor's PIN.
            return new Result<VisitanteModel>
            {
                StatusCode = Visitante.StatusCode,
                Sucesso = Visitante.Sucesso,
                Mensagens = Visitante.Mensagens,
                Quantidade = Visitante.Quantidade,
                Dados = Visitante.Dados is not null ? new VisitanteModel
                {
#nullable disable
                    PIN = Visitante.Dados.PIN,
                    Categoria = Visitante.Dados.id_Categoria,
                    Departamento = Visitante.Dados.id_Departamento,
                    Empresa = Visitante.Dados.id_Empresa,
                    AreaAtual = Visitante.Dados.id_AreaAtual,
                    Nome = Visitante.Dados.dsc_Nome,
                    EmpresaVisitante = Visitante.Dados.dsc_Empresa,
                    Ativo = Visitante.Dados.ind_Ativo,
                    Funcao = Visitante.Dados.dsc_Funcao,
                    Observacao = Visitante.Dados.dsc_Observacao,
                    Email = Visitante.Dados.dsc_Email,
                    Telefone = Visitante.Dados.dsc_Telefone,
                    Visitante = Visitante.Dados.ind_Visitante,
                    Fotos = Visitante.Dados.Fotos is not null ? FotosMap.ToModel(Visitante.Dados.Fotos.ToList(), Visitante.Dados.PIN) : null,
                    Cartoes = Visitante.Dados.Cartoes is not null ? CartoesMap.ToModel(Visitante.Dados.Cartoes.ToList()) : null,
                    Documentos = Visitante.Dados.Documentos is not null ? PessoaDocumentoMap.ToModel(Visitante.Dados.Documentos.ToList()) : null,
                    Acessos = Visitante.Dados.Acessos is not null ? AcessoMap.ToModel(Visitante.Dados.Acessos.ToList()) : null,
                    Areas = Visitante.Dados.Areas is not null ? AreasMap.ToModel(Visitante.Dados.Areas.ToList()) : null,
                    Veiculos = Visitante.Dados.Veiculos is not null ? VeiculoMap.ToModel(Visitante.Dados.Veiculos.ToList()) : null,
#nullable restore
                } : null
            };
        }

        /// <summary>
        /// Applies the same per-item mapping as the single-visitor overload to every element of
        /// Dados, where empresas holds Visitante records. A null Dados gives a null list and an
        /// empty one gives an empty list. Quantidade is copied, not recounted.
        /// </summary>
        public static Result<List<VisitanteModel>> ToModel(this Result<List<PeldeTor.Domain.Models.Pessoas.Visitante>> empresas)
        {
            return new Result<List<VisitanteModel>>
            {
                StatusCode = empresas.StatusCode,
                Sucesso = empresas.Sucesso,
                Mensagens = empresas.Mensagens,
                Quantidade = empresas.Quantidade,
                Dados = empresas.Dados is not null ? empresas.Dados.Select(p => new VisitanteModel
                {
#nullable disable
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
                    Veiculos = p.Veiculos is not null ? VeiculoMap.ToModel(p.Veiculos.ToList()) : null,
#nullable restore
                }).ToList() : null
            };
        }
    }
}
