/*
 * Defines an employee person with card logs and linked visitors, built through a factory, plus a
 * reduced person copy whose only card is a CartaoPendenciaFacial made from an internal code. The
 * factory sets the flags and timestamps itself; the copy keeps identity, areas, accesses and
 * photos but replaces the cards.
 */
using System;
using System.Collections.Generic;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;

namespace PeldeTor.Domain.Models.Pessoas
{
    public class Funcionario : Pessoa
    {     
        public virtual IList<LogCartao> LogsCartao { get; set; }
        public virtual IList<Visitante> Visitantes { get; set; }

        /// <summary>
        /// ind_Visitante and ind_Termo are always 0, dt_Cadastro and dt_Alteracao come from local
        /// DateTime.Now, id_Area lands in id_AreaAtual, and the lists are stored unchecked, so a
        /// null list stays null.
        /// </summary>
        public static Funcionario Create(string PIN, int id_Categoria, int? id_Empresa, int? id_Departamento, int? id_Area, string dsc_Nome, string dsc_Empresa, short? ind_Ativo,
                                        string dsc_Funcao, string dsc_Observacao, string dsc_Email, string dsc_Telefone, short ind_DadosSensiveis, short ind_DuplaEntrada,
                                        List<Foto>? fotos, List<Cartao>? cartoes, List<PessoaDocumento>? documentos, List<Acesso>? acessos, List<Area>? areas)
            => new()
            {
                PIN = PIN,
                id_Categoria = id_Categoria,
                id_Empresa = id_Empresa,
                id_Departamento = id_Departamento,
                id_AreaAtual = id_Area,
                dsc_Nome = dsc_Nome,
                dsc_Empresa = dsc_Empresa,
                ind_Ativo = ind_Ativo,
                dsc_Funcao = dsc_Funcao,
                dsc_Observacao = dsc_Observacao,
                dsc_Email = dsc_Email,
                dsc_Telefone = dsc_Telefone,
                ind_Visitante = 0,
                ind_DadosSensiveis = ind_DadosSensiveis,
                ind_Termo = 0,
                ind_DuplaEntrada = ind_DuplaEntrada,
                dt_Cadastro = DateTime.Now,
                dt_Alteracao = DateTime.Now,
                Fotos = fotos,
                Cartoes = cartoes,
                Documentos = documentos,
                Acessos = acessos,
                Areas = areas,
            };
    }

    public class PessoaPendenciaFacial : Pessoa
    {
        /// <summary>
        /// Takes PIN, name, areas, accesses and photos from the source but not its cards, so the
        /// result holds exactly one card; other members keep their defaults.
        /// </summary>
        public PessoaPendenciaFacial(Pessoa pessoa, string dsc_Interno)
            : base()
        {
            this.PIN = pessoa.PIN;
            this.dsc_Nome = pessoa.dsc_Nome;
            this.Cartoes = new List<Cartao> { new CartaoPendenciaFacial(dsc_Interno) };
            this.Areas = pessoa.Areas;
            this.Acessos = pessoa.Acessos;
            this.Fotos = pessoa.Fotos;
        }

        /// <summary>
        /// Sets only the PIN and the single card; name, areas, accesses and photos stay unset.
        /// </summary>
        public PessoaPendenciaFacial(string PIN, string dsc_Interno)
            : base()
        {
            this.PIN = PIN;
            this.Cartoes = new List<Cartao> { new CartaoPendenciaFacial(dsc_Interno) };
        }
    }
}
