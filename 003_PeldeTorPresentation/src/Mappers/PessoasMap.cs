using System.Collections.Generic;
using System.Linq;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Models.Pessoas;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Pessoas;
using PeldeTor.Presentation.Messages.Requests.Pessoas;

namespace PeldeTor.Presentation.Mappers
{
    public static class PessoasMap
    {

        /// <summary>
        /// Maps one person inside its Result envelope. The domain's prefixed columns become plain
        /// model names; for example, id_Categoria goes to Categoria and dsc_Empresa goes to
        /// EmpresaVisitante. A null child collection stays null in the model rather than becoming
        /// an empty list, so callers must tell "absent" apart from "empty".
        /// </summary>
        public static Result<PessoaModel> ToModel(this Result<Pessoa> pessoa)
        {
            // The envelope fields are copied by reference, so the returned Result shares its
            // Mensagens instance with the source.
            return new Result<PessoaModel>
            {
                StatusCode = pessoa.StatusCode,
                Sucesso = pessoa.Sucesso,
                Mensagens = pessoa.Mensagens,
                Quantidade = pessoa.Quantidade,
                Dados = pessoa.Dados == null ? null : new PessoaModel
                {
                    PIN = pessoa.Dados.PIN,
                    Categoria = pessoa.Dados.id_Categoria,
                    Departamento = pessoa.Dados.id_Departamento,
                    Empresa = pessoa.Dados.id_Empresa,
                    AreaAtual = pessoa.Dados.id_AreaAtual,
                    Nome = pessoa.Dados.dsc_Nome,
                    EmpresaVisitante = pessoa.Dados.dsc_Empresa,
                    Ativo = pessoa.Dados.ind_Ativo,
                    Funcao = pessoa.Dados.dsc_Funcao,
                    Observacao = pessoa.Dados.dsc_Observacao,
                    Email = pessoa.Dados.dsc_Email,
                    Telefone = pessoa.Dados.dsc_Telefone,
                    Visitante = pessoa.Dados.ind_Visitante,
                    DadosSensiveis = pessoa.Dados.ind_DadosSensiveis,
                    DuplaEntrada = pessoa.Dados.ind_DuplaEntrada,
                    Fotos = pessoa.Dados.Fotos == null ? null :  pessoa.Dados.Fotos.ToList().ToModel(pessoa.Dados.PIN),
                    Cartoes = pessoa.Dados.Cartoes == null ? null :  pessoa.Dados.Cartoes.ToList().ToModel(),
                    Documentos = pessoa.Dados.Documentos == null ? null :  pessoa.Dados.Documentos.ToList().ToModel(),
                    Acessos = pessoa.Dados.Acessos == null ? null :  pessoa.Dados.Acessos.ToList().ToModel(),
                    Areas = pessoa.Dados.Areas == null ? null :  pessoa.Dados.Areas.ToList().ToModel(),
                    Veiculos = pessoa.Dados.Veiculos == null ? null :  pessoa.Dados.Veiculos.ToList().ToModel(),
                    CamposCustomizaveis = pessoa.Dados.CamposConfig == null ? null : pessoa.Dados.CamposConfig.ToList().ToModel(),
                }
            };
        }

        /// <summary>
        /// List form of the Result mapping: every element of empresas, which holds Pessoa entities,
        /// is projected with the same field rules as the single-person overload. A null Dados gives
        /// a null list. A null element inside Dados would throw when its fields are read, because
        /// only the list itself is checked.
        /// </summary>
        public static Result<List<PessoaModel>> ToModel(this Result<List<Pessoa>> empresas)
        {
            // Any change to the field mapping must be repeated here, in the single Result overload
            // and in the unwrapped overload, since all three copy the same fields independently.
            return new Result<List<PessoaModel>>
            {
                StatusCode = empresas.StatusCode,
                Sucesso = empresas.Sucesso,
                Mensagens = empresas.Mensagens,
                Quantidade = empresas.Quantidade,
                Dados = empresas.Dados == null ? null : empresas.Dados.Select(p => new PessoaModel {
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
                    DadosSensiveis = p.ind_DadosSensiveis,
                    DuplaEntrada = p.ind_DuplaEntrada,
                    Fotos = p.Fotos == null ? null : p.Fotos.ToList().ToModel(p.PIN),
                    Cartoes = p.Cartoes == null ? null : p.Cartoes.ToList().ToModel(),
                    Documentos = p.Documentos == null ? null : p.Documentos.ToList().ToModel(),
                    Acessos = p.Acessos == null ? null : p.Acessos.ToList().ToModel(),
                    Areas = p.Areas == null ? null : p.Areas.ToList().ToModel(),
                    Veiculos = p.Veiculos == null ? null : p.Veiculos.ToList().ToModel(),
                    CamposCustomizaveis = p.CamposConfig == null ? null : p.CamposConfig.ToList().ToModel(),

                }).ToList(),
            };
        }

        /// <summary>
        /// Unwrapped variant for callers that already hold a Pessoa. The argument must be non-null
        /// because its members are read directly. The child collections follow the same
        /// null-to-null rule as the other overloads.
        /// </summary>
        public static PessoaModel ToModel(this Pessoa pessoa)
        {
            return new PessoaModel
            {
                PIN = pessoa.PIN,
                Categoria = pessoa.id_Categoria,
                Departamento = pessoa.id_Departamento,
                Empresa = pessoa.id_Empresa,
                AreaAtual = pessoa.id_AreaAtual,
                Nome = pessoa.dsc_Nome,
                EmpresaVisitante = pessoa.dsc_Empresa,
                Ativo = pessoa.ind_Ativo,
                Funcao = pessoa.dsc_Funcao,
                Observacao = pessoa.dsc_Observacao,
                Email = pessoa.dsc_Email,
                Telefone = pessoa.dsc_Telefone,
                Visitante = pessoa.ind_Visitante,
                DadosSensiveis = pessoa.ind_DadosSensiveis,
                DuplaEntrada = pessoa.ind_DuplaEntrada,
                Fotos = pessoa.Fotos == null ? null : pessoa.Fotos.ToList().ToModel(pessoa.PIN),
                Cartoes = pessoa.Cartoes == null ? null : pessoa.Cartoes.ToList().ToModel(),
                Documentos = pessoa.Documentos == null ? null : pessoa.Documentos.ToList().ToModel(),
                Acessos = pessoa.Acessos == null ? null : pessoa.Acessos.ToList().ToModel(),
                Areas = pessoa.Areas == null ? null : pessoa.Areas.ToList().ToModel(),
                Veiculos = pessoa.Veiculos == null ? null : pessoa.Veiculos.ToList().ToModel(),
                CamposCustomizaveis = pessoa.CamposConfig == null ? null : pessoa.CamposConfig.ToList().ToModel()
            };
        }

        /// <summary>
        /// Builds a domain person from a create request, using the PIN carried in the request body
        /// for the person and for its photos and documents.
        /// </summary>
        public static Pessoa ToDomain(this CriarPessoaRequest pessoa)
        {

            // Only the exact value 1 selects the visitor factory; 0, 2 or any other value falls
            // through to Funcionario.Create.
            if (pessoa.Visitante == 1)
            {
                // The visitor factory receives no Empresa or Departamento from the request, so
                // those request fields are ignored on this branch. Fotos, Cartoes and Documentos
                // are converted only when present, and the last two arguments are always passed as
                // null.
                return Visitante.Create(
                    pessoa.PIN,
                    pessoa.Categoria,
                    pessoa.AreaAtual,
                    pessoa.Nome,
                    pessoa.EmpresaVisitante,
                    pessoa.Ativo,
                    pessoa.Funcao,
                    pessoa.Observacao,
                    pessoa.Email,
                    pessoa.Telefone,
                    pessoa.DadosSensiveis,
                    pessoa.DuplaEntrada,
                    pessoa.Fotos == null ? null : pessoa.Fotos.ToList().ToDomain(pessoa.PIN),
                    pessoa.Cartoes == null ? null : pessoa.Cartoes.ToList().ToDomain(),
                    pessoa.Documentos == null ? null : pessoa.Documentos.ToList().ToDomain(pessoa.PIN),
                    null,
                    null
                );
            }
            else
            {
                // The Funcionario branch takes Empresa and Departamento positionally between
                // Categoria and AreaAtual. The argument order must match the factory's parameter
                // order, because all values are positional.
                return Funcionario.Create(
                    pessoa.PIN,
                    pessoa.Categoria,
                    pessoa.Empresa,
                    pessoa.Departamento,
                    pessoa.AreaAtual,
                    pessoa.Nome,
                    pessoa.EmpresaVisitante,
                    pessoa.Ativo,
                    pessoa.Funcao,
                    pessoa.Observacao,
                    pessoa.Email,
                    pessoa.Telefone,
                    pessoa.DadosSensiveis,
                    pessoa.DuplaEntrada,
                    pessoa.Fotos == null ? null : pessoa.Fotos.ToList().ToDomain(pessoa.PIN),
                    pessoa.Cartoes == null ? null : pessoa.Cartoes.ToList().ToDomain(),
                    pessoa.Documentos == null ? null : pessoa.Documentos.ToList().ToDomain(pessoa.PIN),
                    null,
                    null
                );
            }

        }

        /// <summary>
        /// Builds a domain person from an update request. The identity comes from the PIN
        /// parameter, not from the request body, and that same PIN is passed to the photo and
        /// document mappers.
        /// </summary>
        public static Pessoa ToDomain(this AtualizarPessoaRequest pessoa, string PIN)
        {
            // Same dispatch rule as on creation: Visitante == 1 selects a visitor, and anything
            // else selects an employee.
            if (pessoa.Visitante == 1)
            {
                // Mirrors the creation branch, except that PIN is the method argument. A request
                // cannot retarget photos or documents to another person.
                return Visitante.Create(
                    PIN,
                    pessoa.Categoria,
                    pessoa.AreaAtual,
                    pessoa.Nome,
                    pessoa.EmpresaVisitante,
                    pessoa.Ativo,
                    pessoa.Funcao,
                    pessoa.Observacao,
                    pessoa.Email,
                    pessoa.Telefone,
                    pessoa.DadosSensiveis,
                    pessoa.DuplaEntrada,
                    pessoa.Fotos == null ? null : pessoa.Fotos.ToList().ToDomain(PIN),
                    pessoa.Cartoes == null ? null : pessoa.Cartoes.ToList().ToDomain(),
                    pessoa.Documentos == null ? null : pessoa.Documentos.ToList().ToDomain(PIN),
                    null,
                    null
                );
            }
            else
            {
                // Employee branch for updates; the last two arguments are again always null.
                return Funcionario.Create(
                    PIN,
                    pessoa.Categoria,
                    pessoa.Empresa,
                    pessoa.Departamento,
                    pessoa.AreaAtual,
                    pessoa.Nome,
                    pessoa.EmpresaVisitante,
                    pessoa.Ativo,
                    pessoa.Funcao,
                    pessoa.Observacao,
                    pessoa.Email,
                    pessoa.Telefone,
                    pessoa.DadosSensiveis,
                    pessoa.DuplaEntrada,
                    pessoa.Fotos == null ? null : pessoa.Fotos.ToList().ToDomain(PIN),
                    pessoa.Cartoes == null ? null : pessoa.Cartoes.ToList().ToDomain(),
                    pessoa.Documentos == null ? null : pessoa.Documentos.ToList().ToDomain(PIN),
                    null,
                    null
                );
            }
        }

    }
}
