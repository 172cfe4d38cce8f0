/*
 * Represents a pending operation for a facial device, as a device id and a person PIN plus the
 * person's name, internal card number and an operation code of up to 6 characters. Instances are
 * built only through Create, because every scalar has a private setter.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class PendenciasFacial : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Pendencia { get; private set; }

        [Required]
        [ForeignKey("id_Facial")]
        [Display(Name = "ID_Facial")]
        public int id_Facial { get; private set; }

        [Required]
        [ForeignKey("PIN")]
        [StringLength(20)]
        public string PIN { get; private set; }

        [Required]
        [Display(Name = "PessoaNome")]
        [StringLength(50)]
        public string dsc_PessoaNome { get; private set; }

        /// <summary>
        /// The card number is copied as text at creation, so it does not follow later changes to
        /// the card.
        /// </summary>
        [Required]
        [Display(Name = "CartaoNumInterno")]
        [StringLength(20)]
        public string dsc_CartaoNumInterno { get; private set; }

        [Required]
        [Display(Name = "Operacao")]
        [StringLength(6)]
        public string dsc_operacao { get; private set; }

        public virtual Pessoa Pessoa { get; set; }
        public virtual EquipamentoFacial EquipamentoFacial { get; set; }

        /// <summary>
        /// Values are assigned without checks. The id stays 0, and the navigation properties stay
        /// null until the mapping or the caller fills them.
        /// </summary>
        public static PendenciasFacial Create(int id_Facial, string PIN, string dsc_PessoaNome, string dsc_CartaoNumInterno, string dsc_operacao)
        {
            return new PendenciasFacial 
            { 
                id_Facial = id_Facial,
                PIN = PIN,
                dsc_PessoaNome = dsc_PessoaNome,
                dsc_CartaoNumInterno = dsc_CartaoNumInterno,
                dsc_operacao = dsc_operacao 
            };
        }

        public PendenciasFacial() { }
    }
}
