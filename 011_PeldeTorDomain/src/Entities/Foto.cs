/*
 * Stores one photo entry for the Pessoa identified by PIN, with a byte array and a sequence
 * number. Create derives the entry's name and registration timestamp itself and leaves
 * dsc_PathFoto unset. No other member changes any value afterwards.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Foto : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Foto { get; private set; }

        [Required]
        [ForeignKey("PIN")]
        [StringLength(20)]
        public string PIN { get; private set; }

        [Display(Name = "Nome")]
        [StringLength(255)]
        public string dsc_NomeFoto { get; private set; }

        [Display(Name = "Path")]
        [StringLength(255)]
        public string dsc_PathFoto { get; private set; }

        /// <summary>
        /// The byte array is stored by reference as passed to Create, so later changes to the
        /// caller's array also show here.
        /// </summary>
        [Display(Name = "Hash")]
        public byte[] dsc_HashFoto { get; private set; }

        [Required]
        [Display(Name = "Sequencia")]
        public short dsc_Sequencia { get; private set; }

        [Display(Name = "Data")]
        [StringLength(20)]
        public string dt_cadastro { get; private set; }

        public virtual Pessoa Pessoa { get; set; }

        public static Foto Create(
            string PIN,
            byte[] dsc_HashFoto,
            short dsc_Sequencia
            )
        {
            // The name joins PIN and sequence with an underscore, so PIN "123" with sequence 2
            // gives "123_2". The timestamp uses local time as twelve digits: day, month,
            // four-digit year, hour and minute.
            return new Foto
            {
                PIN = PIN,
                dsc_HashFoto = dsc_HashFoto,
                dsc_Sequencia = dsc_Sequencia,
                dsc_NomeFoto = PIN + "_" + dsc_Sequencia.ToString(),
                dt_cadastro = DateTime.Now.ToString("ddMMyyyyHHmm")
            };
        }
    }
}
