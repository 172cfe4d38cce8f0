/*
 * Joins one ConfiguracaoCategoria to one Acesso by their ids and has navigation properties to
 * both. Create sets only the two foreign keys. It leaves the key at zero and the navigation
 * properties unset, and their private setters keep other classes from assigning them.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class ConfiguracaoCategoriaAcesso : BaseEntity
    {

        [Display(Name = "ID")]
        public int id_ConfiguracaoCategoriaAcessos { get; private set; }

        [Required]
        [ForeignKey("id_ConfiguracaoCategoria")]
        public int id_ConfiguracaoCategoria { get; private set; }

        [Required]
        [ForeignKey("id_Acesso")]
        public int id_Acesso { get; private set; }

        public virtual ConfiguracaoCategoria ConfiguracaoCategoria { get; private set; }

        public virtual Acesso Acesso { get; private set; }

        public static ConfiguracaoCategoriaAcesso Create(
            int id_ConfiguracaoCategoria,
            int id_Acesso
            )
        {
            // Only the two foreign keys are set. No member shown here assigns
            // id_ConfiguracaoCategoriaAcessos.
            return new ConfiguracaoCategoriaAcesso
            {
                id_ConfiguracaoCategoria = id_ConfiguracaoCategoria,
                id_Acesso = id_Acesso
            };
        }
    }
}
