/*
 * Records a named holiday with its date, held as a string of up to 20 characters, and an active
 * flag. Create stores the three values as given and checks no date format. The class has no update
 * method and its setters are private, so other classes cannot change the values after creation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Feriado : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Feriado { get; private set; }

        [Required]
        [Display(Name = "Descrição")]
        [StringLength(200)]
        public string dsc_Feriado { get; private set; }

        [Required]
        [Display(Name = "Data")]
        [StringLength(20)]
        public string dt_Feriado { get; private set; }

        [Required]
        [Display(Name = "Ativo")]
        public short ind_Ativo { get; private set; }

        public static Feriado Create(
            string dsc_Feriado,
            string dt_Feriado,
            short ind_Ativo
            )
        {
            return new Feriado
            {
                dsc_Feriado = dsc_Feriado,
                dt_Feriado = dt_Feriado,
                ind_Ativo = ind_Ativo
            };
        }
    }
}
