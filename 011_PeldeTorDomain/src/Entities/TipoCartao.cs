/*
 * Lookup entry for a card type, with a description of up to 200 characters and an active flag. It
 * has no factory or mutators.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class TipoCartao : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_TipoCartao { get; private set; }

        [Required]
        [Display(Name = "Descricao")]
        [StringLength(200)]
        public string dsc_TipoCartao { get; private set; }

        [Required]
        [Display(Name = "Ativo")]
        public short ind_Ativo { get; private set; }

        /// <summary>
        /// A single Cartao reference, not a collection, and it is not marked virtual.
        /// </summary>
        public Cartao Cartao { get; set; }

        public TipoCartao() { }
    }
}
