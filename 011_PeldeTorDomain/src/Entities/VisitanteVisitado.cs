/*
 * Records that one PIN visits another. Both values are stored as required strings of up to 20
 * characters, and records are built through Create.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class VisitanteVisitado : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_VisitanteVisitado { get; private set; }

        [Required]
        [Display(Name = "Visitante")]
        [MaxLength(20)]
        public string dsc_PINVisitante { get; private set; }

        [Required]
        [Display(Name = "Visitado")]
        [MaxLength(20)]
        public string dsc_PINVisitado { get; private set; }

        /// <summary>
        /// The visitor PIN comes first in the parameters. The initializer assigns them in the
        /// reverse order, which has no effect on the result, and the id stays 0.
        /// </summary>
        public static VisitanteVisitado Create(string dsc_PINVisitante, string dsc_PINVisitado)
        {
            return new VisitanteVisitado
            {
                dsc_PINVisitado = dsc_PINVisitado,
                dsc_PINVisitante = dsc_PINVisitante
            };
        }
        public VisitanteVisitado() { }
    }
}
