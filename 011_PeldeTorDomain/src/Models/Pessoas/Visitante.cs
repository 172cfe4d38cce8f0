/*
 * Defines a visitor person with card logs and linked employees, and a factory that fills it from
 * the caller's values plus fixed flags. It follows the employee factory but takes no company or
 * department ids and marks the record as a visitor.
 */
using System;
using System.Collections.Generic;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.Cartoes;

namespace PeldeTor.Domain.Models.Pessoas
{
    public class Visitante : Pessoa
    {
        public virtual IList<LogCartao> LogsCartao { get; set; }
        public virtual IList<Funcionario> Funcionarios { get; set; }

        /// <summary>
        /// ind_Visitante is always 1 and ind_Termo 0, both dates come from local DateTime.Now,
        /// id_Area goes to id_AreaAtual, and the lists pass through unchecked, so null stays null.
        /// </summary>
        public static Visitante Create(string PIN, int id_categoria, int? id_Area, string dsc_Nome, string dsc_Empresa, short? ind_Ativo,
                                        string dsc_Funcao, string dsc_Observacao, string dsc_Email, string dsc_Telefone,
                                        short ind_DadosSensiveis, short ind_DuplaEntrada,
                                        List<Foto>? fotos, List<Cartao>? cartoes, List<PessoaDocumento>? documentos, List<Acesso>? acessos, List<Area>? areas)
            => new()
            {
                PIN = PIN,
                id_Categoria = id_categoria,
                id_AreaAtual = id_Area,
                dsc_Nome = dsc_Nome,
                dsc_Empresa = dsc_Empresa,
                ind_Ativo = ind_Ativo,
                dsc_Funcao = dsc_Funcao,
                dsc_Observacao = dsc_Observacao,
                dsc_Email = dsc_Email,
                dsc_Telefone = dsc_Telefone,
                ind_Visitante = 1,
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
}
