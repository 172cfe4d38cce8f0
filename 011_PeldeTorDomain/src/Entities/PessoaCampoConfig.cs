/*
 * Stores one person's value for one configuration entry. The value is free text of up to 2000
 * characters, keyed by configuration id and PIN.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class PessoaCampoConfig : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_PessoaCampoConfig { get; private set; }

        [Required]
        [ForeignKey("id_configuracao")]
        [Display(Name = "Configuracao")]
        public int id_Configuracao { get; private set; }

        [Required]
        [ForeignKey("PIN")]
        [StringLength(20)]
        public string PIN { get; private set; }

        [Display(Name = "Campo")]
        [StringLength(2000)]
        public string dsc_Campo { get; private set; }

        public virtual Pessoa Pessoa { get; set; }
        public virtual Configuracao Configuracao { get; set; }

        /// <summary>
        /// Copies the three values without checks, and the id stays at 0.
        /// Pessoa.DeletarDadosSensiveis drops these records from the person's list by setting it to
        /// null.
        /// </summary>
        public static PessoaCampoConfig Create(int id_Configuracao, string PIN, string dsc_Campo)
        {
            return new PessoaCampoConfig 
            { 
                id_Configuracao = id_Configuracao,
                PIN = PIN,
                dsc_Campo = dsc_Campo
            };
        }

        public PessoaCampoConfig() { }
    }
}
