/*
 * Links an area id to a person's PIN string. Create is the only way shown to set either value, and
 * the row's own id stays 0 on a new instance; there are no navigation properties, only the raw
 * keys.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace PeldeTor.Domain.Entities
{
    public class AreaPessoa : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_AreaPessoa { get; private set; }

        [Required]
        [ForeignKey(nameof(id_Area))]
        [Display(Name = "Area")]
        public int id_Area { get; private set; }

        [Required]
        [ForeignKey(nameof(PIN))]
        public string PIN { get; private set; }

        public static AreaPessoa Create(int id_Area, string PIN)
        {
            return new AreaPessoa
            {
                id_Area = id_Area,
                PIN = PIN
            };
        }
    }
}
