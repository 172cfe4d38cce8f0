/*
 * Links one Acesso to one facial device through their ids only, with no navigation properties.
 * Create receives the device id as id_facial, stores it in id_Facial and leaves
 * id_EquipamentoFacialAcesso at zero.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class EquipamentoFacialAcesso : BaseEntity
    {

        [Display(Name = "ID")]
        public int id_EquipamentoFacialAcesso { get; private set; }

        [Required]
        [ForeignKey("id_Acesso")]
        [Display(Name = "Acesso")]
        public int id_Acesso { get; private set; }

        [Required]
        [ForeignKey("id_Facial")]
        [Display(Name = "Facial")]
        public int id_Facial { get; private set; }

        public static EquipamentoFacialAcesso Create(
            int id_Acesso,
            int id_facial
            )
        {
            // Only the two foreign keys are filled. The class declares no other member that can
            // change them.
            return new EquipamentoFacialAcesso
            {
                id_Acesso = id_Acesso,
                id_Facial = id_facial
            };
        }

    }
}
