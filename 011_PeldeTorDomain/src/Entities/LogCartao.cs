/*
 * Describes the log record that ties a card, the PIN of its holder and a visited PIN to a type
 * code and a start and end date and time. There is no factory or update method, and all scalar
 * properties have private setters, so other code can only set the navigation properties.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PeldeTor.Domain.Models.Pessoas;

namespace PeldeTor.Domain.Entities
{
    public class LogCartao : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_LogCartao { get; private set; }

        [Required]
        [ForeignKey("id_cartao")]
        public int id_Cartao { get; private set; }

        [Required]
        [ForeignKey("PIN")]
        [StringLength(20)]
        public string PIN { get; private set; }

        [Required]
        [ForeignKey("PINVisitado")]
        [StringLength(20)]
        public string PINVisitado { get; private set; }

        [Display(Name = "Tipo")]
        public short? ind_Tipo { get; private set; }

        [Display(Name = "DataInicial")]
        [StringLength(8)]
        public string dt_Inicial { get; private set; }

        [Display(Name = "HoraInicial")]
        [StringLength(4)]
        public string hr_Inicial { get; private set; }

        [Display(Name = "DataFinal")]
        [StringLength(8)]
        public string dt_Final { get; private set; }

        [Display(Name = "HoraFinal")]
        [StringLength(4)]
        public string hr_Final { get; private set; }

        /// <summary>
        /// Each navigation is typed separately (Funcionario, Cartao, Visitante), while the keys
        /// above are one card id and two PIN strings.
        /// </summary>
        public virtual Funcionario Pessoa { get; set; }
        public virtual Cartao Cartao { get; set; }
        public virtual Visitante Visitante { get; set; }

        public LogCartao() { }
    }
}
