/*
 * Links one area to one facial device by their integer ids. Create sets only the two keys, leaving
 * id_AreaEquipamentoFacial at 0 and both navigation properties null; no method changes the keys
 * afterwards, so a different link needs a new instance.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace PeldeTor.Domain.Entities
{
    public class AreaEquipamentoFacial : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_AreaEquipamentoFacial { get; private set; }

        [Required]
        [ForeignKey(nameof(id_Area))]
        [Display(Name = "Area")]
        public int id_Area { get; private set; }

        [Required]
        [ForeignKey(nameof(id_Facial))]
        [Display(Name = "Facial")]
        public int id_Facial { get; private set; }

        public virtual EquipamentoFacial EquipamentoFacial { get; set; }
        public virtual Area Area { get; set; }

        public static AreaEquipamentoFacial Create(int id_Area, int id_Facial)
        {
            return new AreaEquipamentoFacial
            {
                id_Area = id_Area,
                id_Facial = id_Facial
            };
        }
    }
}
