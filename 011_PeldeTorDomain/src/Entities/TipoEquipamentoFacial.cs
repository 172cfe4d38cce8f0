/*
 * Lookup entry naming a type of facial device. It links to a single EquipamentoFacial and has no
 * factory or mutators.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class TipoEquipamentoFacial : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_TipoFacial { get; private set; }

        [Required]
        [Display(Name = "Nome")]
        [StringLength(50)]
        public string dsc_Nome { get; private set; }

        public virtual EquipamentoFacial EquipamentoFacial { get; set; }

        public TipoEquipamentoFacial() { }
    }
}
