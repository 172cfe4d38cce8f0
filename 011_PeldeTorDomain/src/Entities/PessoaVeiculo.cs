/*
 * Plain link row pairing a vehicle id with a PIN, built through Create. It has no navigation
 * properties, so related objects must be looked up by those keys.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class PessoaVeiculo : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_PessoaVeiculo { get; private set; }

        [Required]
        [Display(Name = "ID_Veiculo")]
        public int id_Veiculo { get; private set; }

        [Required]
        public string PIN { get; private set; }


        /// <summary>
        /// Both keys are taken as given, and the id stays 0.
        /// </summary>
        public static PessoaVeiculo Create(int id_Veiculo, string PIN)
        {
            return new PessoaVeiculo 
            { 
                id_Veiculo = id_Veiculo,
                PIN = PIN
            };
        }

        public PessoaVeiculo() { }
    }
}
