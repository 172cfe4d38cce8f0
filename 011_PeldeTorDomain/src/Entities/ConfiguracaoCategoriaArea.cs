/*
 * Joins one ConfiguracaoCategoria to one Area by their ids and has navigation properties to both.
 * Create fills only the two foreign keys. It leaves id_ConfiguracaoCategoriaAreas at zero and both
 * navigation properties unset, and nothing else in the class changes them afterwards.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class ConfiguracaoCategoriaArea : BaseEntity
    {

        [Display(Name = "ID")]
        public int id_ConfiguracaoCategoriaAreas { get; private set; }

        [Required]
        [ForeignKey("id_ConfiguracaoCategoria")]
        public int id_ConfiguracaoCategoria { get; private set; }

        [Required]
        [ForeignKey("id_Area")]
        public int id_Area { get; private set; }

        public virtual ConfiguracaoCategoria ConfiguracaoCategoria { get; private set; }

        public virtual Area Area { get; private set; }


        public static ConfiguracaoCategoriaArea Create(
            int id_ConfiguracaoCategoria,
            int id_Area
            )
        {
            return new ConfiguracaoCategoriaArea
            {
                id_ConfiguracaoCategoria = id_ConfiguracaoCategoria,
                id_Area = id_Area
            };
        }
    }
}
