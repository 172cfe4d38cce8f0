/*
 * Abstract base for people identified by a PIN. It holds category, company, department and
 * current-area keys, descriptive text, short-valued flags, timestamps and a set of related
 * collections. The two Update overloads replace most fields and stamp dt_Alteracao. SetArea and
 * AceitouTermo change a single field each. DeletarDadosSensiveis detaches cards and clears contact
 * data and personal collections. No member here sets PIN or dt_Cadastro, so subclasses or the
 * mapping must supply them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Entities
{
    public abstract class Pessoa : BaseEntity
    {
        [Required]
        public string PIN { get; protected set; }

        [Required]
        [ForeignKey("id_Categoria")]
        [Display(Name = "Categoria")]
        public int id_Categoria { get; protected set; }

        [ForeignKey("id_Empresa")]
        [Display(Name = "Empresa")]
        public int? id_Empresa { get; protected set; }

        [ForeignKey("id_Departamento")]
        [Display(Name = "Departamento")]
        public int? id_Departamento { get; protected set; }

        [ForeignKey("id_Area")]
        [Display(Name = "AreaAtual")]
        public int? id_AreaAtual { get; protected set; }

        [Display(Name = "Nome")]
        [StringLength(200)]
        public string dsc_Nome { get; protected set; }

        [Display(Name = "Empresa")]
        [StringLength(200)]
        public string dsc_Empresa { get; protected set; }

        /// <summary>
        /// The flag is nullable, so null is a valid third state next to any stored values.
        /// </summary>
        [Display(Name = "Ativo")]
        public short? ind_Ativo { get; protected set; }

        [Display(Name = "Funcao")]
        [StringLength(200)]
        public string dsc_Funcao { get; protected set; }

        [Display(Name = "Observacao")]
        [StringLength(200)]
        public string dsc_Observacao { get; protected set; }

        [Display(Name = "Email")]
        [StringLength(100)]
        [EmailAddress]
        public string dsc_Email { get; protected set; }

        [Display(Name = "Telefone")]
        [StringLength(20)]
        public string dsc_Telefone { get; protected set; }

        [Display(Name = "Visitante")]
        public short ind_Visitante { get; protected set; }

        [Display(Name = "Dados sensíveis")]
        public short ind_DadosSensiveis { get; protected set; }

        /// <summary>
        /// Neither Update overload changes this flag. AceitouTermo is the only member here that
        /// writes it.
        /// </summary>
        [Display(Name = "Termo")]
        public short ind_Termo { get; protected set; }

        [Display(Name = "Dupla entrada")]
        public short ind_DuplaEntrada { get; protected set; }

        /// <summary>
        /// Never assigned in this class, unlike dt_Alteracao, which is set on every Update.
        /// </summary>
        [Display(Name = "Data de cadastro")]
        public DateTime? dt_Cadastro { get; protected set; }

        [Display(Name = "Data de alteração")]
        public DateTime? dt_Alteracao { get; protected set; }

        public virtual IList<Foto> Fotos { get; set; }
        public virtual Categoria Categoria { get; set; }
        public virtual Empresa Empresa { get; set; }
        public virtual Departamento Departamento { get; set; }
        public virtual IList<Acesso> Acessos { get; set; }
        public virtual IList<PessoaDocumento> Documentos { get; set; }
        public virtual IList<PessoaCampoConfig> CamposConfig { get; set; }
        public virtual IList<LogAcesso> LogAcessos { get; set; }
        public virtual IList<Cartao> Cartoes { get; set; }
        public virtual IList<Area> Areas { get; set; }
        public virtual IList<PendenciasFacial> PendenciasFacial { get; set; }
        public virtual IList<Veiculo> Veiculos { get; set; }

        /// <summary>
        /// The company and department parameters are non-nullable ints written into nullable
        /// properties, so this overload cannot clear them back to null, although the area can be
        /// cleared. ind_Termo, PIN and all collections are left unchanged.
        /// </summary>
        public Pessoa Update(int id_Categoria,
                             int id_Empresa,
                             int id_Departamento,
                             int? id_Area,
                             string dsc_Nome,
                             string dsc_Empresa,
                             short? ind_Ativo,
                             string dsc_Funcao,
                             string dsc_Observacao,
                             string dsc_Email,
                             string dsc_Telefone,
                             short ind_Visitante,
                             short ind_DadosSensiveis,
                             short ind_DuplaEntrada)
        {
            this.id_Categoria = id_Categoria;
            this.id_Empresa = id_Empresa;
            this.id_Departamento = id_Departamento;
            this.id_AreaAtual = id_Area;
            this.dsc_Nome = dsc_Nome;
            this.dsc_Empresa = dsc_Empresa;
            this.ind_Ativo = ind_Ativo;
            this.dsc_Funcao = dsc_Funcao;
            this.dsc_Observacao = dsc_Observacao;
            this.dsc_Email = dsc_Email;
            this.dsc_Telefone = dsc_Telefone;
            this.ind_Visitante = ind_Visitante;
            this.ind_DadosSensiveis = ind_DadosSensiveis;
            this.ind_DuplaEntrada = ind_DuplaEntrada;
            // This is local server time from DateTime.Now, not UTC. It is refreshed on every call,
            // even if no value actually changed.
            this.dt_Alteracao = DateTime.Now;
            return this;
        }

        /// <summary>
        /// Copies the scalars from another Pessoa, including null company and department values,
        /// which the other overload cannot do.
        /// </summary>
        public Pessoa Update(Pessoa pessoa)
        {
            this.id_Categoria = pessoa.id_Categoria;
            this.id_Empresa = pessoa.id_Empresa;
            this.id_Departamento = pessoa.id_Departamento;
            this.id_AreaAtual = pessoa.id_AreaAtual;
            this.dsc_Nome = pessoa.dsc_Nome;
            this.dsc_Empresa = pessoa.dsc_Empresa;
            this.ind_Ativo = pessoa.ind_Ativo;
            this.dsc_Funcao = pessoa.dsc_Funcao;
            this.dsc_Observacao = pessoa.dsc_Observacao;
            this.dsc_Email = pessoa.dsc_Email;
            this.dsc_Telefone = pessoa.dsc_Telefone;
            this.ind_Visitante = pessoa.ind_Visitante;
            this.ind_DadosSensiveis = pessoa.ind_DadosSensiveis;
            this.ind_DuplaEntrada = pessoa.ind_DuplaEntrada;
            this.dt_Alteracao = DateTime.Now;

            // Each collection is replaced only when the source has one, so a null list on the
            // source keeps the current list. The assignment shares the same list instance between
            // both objects. LogAcessos, Cartoes and PendenciasFacial are never copied.
            if (pessoa.Acessos is not null) { this.Acessos = pessoa.Acessos; }
            if (pessoa.Areas is not null) { this.Areas = pessoa.Areas; }
            if (pessoa.Fotos is not null) { this.Fotos = pessoa.Fotos; }
            if (pessoa.Documentos is not null) { this.Documentos = pessoa.Documentos; }
            if (pessoa.Veiculos is not null) { this.Veiculos = pessoa.Veiculos; }
            if (pessoa.CamposConfig is not null) { this.CamposConfig = pessoa.CamposConfig; }

            return this;
        }

        /// <summary>
        /// Sets only the current-area key. It does not stamp dt_Alteracao, unlike Update.
        /// </summary>
        public void SetArea(int id_Area)
        {
            this.id_AreaAtual = id_Area;
        }

        /// <summary>
        /// Always writes 1. Calling it again leaves the value at 1, and nothing here resets it.
        /// </summary>
        public void AceitouTermo()
        {
            this.ind_Termo = 1;
        }

        /// <summary>
        /// Handles a null or empty Cartoes list by skipping the loop. Each card present gets its
        /// own Desassociar call before the personal lists and the email and phone are cleared.
        /// </summary>
        public void DeletarDadosSensiveis()
        {
            if (Cartoes is not null && Cartoes.Count > 0)
            {
                foreach (var cartao in Cartoes)
                {
                    cartao.Desassociar();
                }
            }
            // The name, PIN, ind_DadosSensiveis, Areas and Acessos are left as they are. Only
            // these four lists and the two contact fields are set to null.
            this.Fotos = null;
            this.Documentos = null;
            this.CamposConfig = null;
            this.Veiculos = null;
            this.dsc_Email = null;
            this.dsc_Telefone = null;
        }
    }
}
