/*
 * Describes a department by name and active flag and lists the Pessoa rows tied to it. Create and
 * the first Update take the same two values, and the second Update copies them from another
 * instance. Neither Update changes id_Departamento or the Pessoas list, and both return the same
 * object for chaining.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Departamento : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Departamento { get; private set; }

        [Required]
        [Display(Name = "Descrição")]
        [StringLength(200)]
        public string dsc_Departamento { get; private set; }

        /// <summary>
        /// Held as a short, not a bool. Nothing here limits it to 0 or 1, so any short value is
        /// stored as given.
        /// </summary>
        [Required]
        [Display(Name = "Ativo")]
        public short ind_Ativo { get; private set; }

        public virtual IList<Pessoa> Pessoas { get; set; }

        public static Departamento Create(
            string descricao,
            short ativo
            )
        {
            return new Departamento
            {
                dsc_Departamento = descricao,
                ind_Ativo = ativo
            };
        }

        public Departamento Update(
            string descricao,
            short ativo
            )
        {
            dsc_Departamento = descricao;
            ind_Ativo = ativo;
            return this;
        }

        /// <summary>
        /// Copies only the name and active flag. A null argument throws NullReferenceException.
        /// </summary>
        public Departamento Update(Departamento departamento)
        {
            dsc_Departamento = departamento.dsc_Departamento;
            ind_Ativo = departamento.ind_Ativo;
            return this;
        }
    }
}
