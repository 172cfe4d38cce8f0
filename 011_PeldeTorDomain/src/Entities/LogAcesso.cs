/*
 * Records one access event: the PIN, the card, the area and the facial device involved, the date
 * and time as short strings, and a message id. Create copies all seven values and leaves
 * id_LogAcesso at zero. No other member changes them, so an entry stays as built. Create sets none
 * of the navigation properties to Pessoa, Cartao, Area, EquipamentoFacial and Mensagem.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class LogAcesso : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_LogAcesso { get; private set; }

        [Required]
        [ForeignKey("PIN")]
        [StringLength(20)]
        public string PIN { get; private set; }

        [Required]
        [ForeignKey("id_Cartao")]
        public int id_Cartao { get; private set; }

        [Required]
        [ForeignKey("id_Area")]
        [Display(Name = "Area")]
        public int id_Area { get; private set; }

        /// <summary>
        /// Up to 8 characters, and hr_Acesso up to 4. Create stores both exactly as given, without
        /// checking their format.
        /// </summary>
        [Display(Name = "Data")]
        [StringLength(8)]
        public string dt_Acesso { get; private set; }

        [Display(Name = "Hora")]
        [StringLength(4)]
        public string hr_Acesso { get; private set; }

        [Display(Name = "NumMensagem")]
        [StringLength(10)]
        public int id_Mensagem { get; private set; }

        [Display(Name = "ID Facial")]
        public int id_Facial { get; private set; }

        public virtual Pessoa Pessoa { get; set; }

        public virtual Cartao Cartao { get; set; }

        public virtual Area Area { get; set; }

        public virtual EquipamentoFacial EquipamentoFacial { get; set; }

        public virtual Mensagem Mensagem { get; set; }

        /// <summary>
        /// Each argument goes straight into the matching column. No id or string is validated, so a
        /// zero or empty value is stored as is.
        /// </summary>
        public static LogAcesso Create(
                string PIN,
                int id_Cartao,
                int id_Area,
                string dt_Acesso,
                string hr_Acesso,
                int id_Mensagem,
                int id_Facial
                )
        {
            return new LogAcesso
            {
                PIN = PIN,
                id_Cartao = id_Cartao,
                id_Area = id_Area,
                dt_Acesso = dt_Acesso,
                hr_Acesso = hr_Acesso,
                id_Mensagem = id_Mensagem,
                id_Facial = id_Facial
            };
        }


    }

}
