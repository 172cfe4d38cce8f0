/*
 * Holds a license number of up to 20 characters and a license string with no length limit
 * declared. Create and Update both take the two values as given and check neither. Update returns
 * the same instance and keeps id_Licenciamento.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Licenciamento : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Licenciamento { get; private set; }

        [Required]
        [Display(Name = "Numero")]
        [StringLength(20)]
        public string dsc_Numero { get; private set; }

        [Required]
        [Display(Name = "Licenca")]
        public string dsc_Licenca { get; private set; }


        public static Licenciamento Create(
            string dsc_Numero,
            string dsc_Licenca
            )
        {
            return new Licenciamento()
            {
                dsc_Numero = dsc_Numero,
                dsc_Licenca = dsc_Licenca
            };
        }

        public Licenciamento Update(
            string dsc_Numero,
            string dsc_Licenca
            )
        {
            this.dsc_Numero = dsc_Numero;
            this.dsc_Licenca = dsc_Licenca;
            return this;
        }

    }
}
