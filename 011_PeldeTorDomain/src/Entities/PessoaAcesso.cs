/*
 * Links an access entry to a person by PIN. It is built through Create.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class PessoaAcesso : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_PessoaAcesso { get; private set; }

        [Required]
        [ForeignKey("id_Acesso")]
        [Display(Name = "Acesso")]
        public int id_Acesso { get; private set; }

        /// <summary>
        /// Unlike the other PIN keys here, this one has no length attribute.
        /// </summary>
        [Required]
        [ForeignKey("PIN")]
        public string PIN { get; private set; }

        /// <summary>
        /// Assigns both keys as given and leaves the id at 0.
        /// </summary>
        public static PessoaAcesso Create(int id_Acesso, string pin)
        {
            return new PessoaAcesso
            {
                id_Acesso = id_Acesso,
                PIN = pin
            };
        }

        public PessoaAcesso() { }
    }
}
