/*
 * Describes a company by name, active flag and an optional free-text note, and lists the Pessoa
 * rows tied to it. Values come from Create or from one of two Update overloads, which set the same
 * three columns. Neither overload changes id_Empresa or the Pessoas list. Each returns the same
 * instance.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Empresa : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Empresa { get; private set; }

        [Required]
        [Display(Name = "Descrição")]
        [StringLength(200)]
        public string dsc_Empresa { get; private set; }

        [Required]
        [Display(Name = "Ativo")]
        public short ind_Ativo { get; private set; }

        /// <summary>
        /// The only optional column here, with no length limit declared.
        /// </summary>
        [Display(Name = "Observação")]
        public string? dsc_Observacao { get; private set; }

        public virtual IList<Pessoa> Pessoas { get; set; }

        /// <summary>
        /// Stores all three values as given. An observacao passed as null is kept as null in
        /// dsc_Observacao.
        /// </summary>
        public static Empresa Create(
            string descricao,
            short ativo,
            string observacao
            )
        {
            return new Empresa
            {
                dsc_Empresa = descricao,
                ind_Ativo = ativo,
                dsc_Observacao = observacao
            };
        }

        public Empresa Update(
            string descricao,
            short ativo,
            string observacao
            )
        {
            dsc_Empresa = descricao;
            ind_Ativo = ativo;
            dsc_Observacao = observacao;
            return this;
        }

        /// <summary>
        /// Copies name, flag and note from another instance. This key and the Pessoas list stay as
        /// they are.
        /// </summary>
        public Empresa Update(Empresa empresa)
        {
            dsc_Empresa = empresa.dsc_Empresa;
            ind_Ativo = empresa.ind_Ativo;
            dsc_Observacao = empresa.dsc_Observacao;
            return this;
        }
    }
}
