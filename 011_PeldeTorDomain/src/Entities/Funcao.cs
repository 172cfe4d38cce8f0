/*
 * Describes one function by code, name and active flag and lists its FuncaoOperador permission
 * rows and LogOperacao entries. No factory or update method is declared, and every setter is
 * private.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Funcao : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Funcao { get; private set; }

        [Required]
        [Display(Name = "CodigoFuncional")]
        [StringLength(50)]
        public string dsc_CodigoFuncional { get; private set; }

        [Required]
        [Display(Name = "Funcao")]
        [StringLength(200)]
        public string dsc_Funcao { get; private set; }

        [Required]
        [Display(Name = "Ativo")]
        public short ind_Ativo { get; private set; }

        public virtual IList<FuncaoOperador> FuncaoOperadores { get; set; }
        public virtual IList<LogOperacao> LogOperacoes { get; set; }
    }
}
