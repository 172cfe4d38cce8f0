/*
 * Vehicle record with a required plate of up to 10 characters and optional make, model and colour.
 * It links to the people who use it.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Entities
{
    public class Veiculo : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Veiculo { get; private set; }

        [Required]
        [Display(Name = "Placa")]
        [StringLength(10)]
        public string dsc_Placa { get; private set; }

        [Display(Name = "Marca")]
        [StringLength(50)]
        public string dsc_Marca { get; private set; }

        [Display(Name ="Modelo")]
        [StringLength(50)]
        public string dsc_Modelo { get; private set; }

        [Display(Name = "COR")]
        [StringLength(50)]
        public string dsc_Cor { get; private set; }


        public virtual IList<Pessoa> Pessoas { get; set; }

        /// <summary>
        /// Unlike the other factories in these entities, this one takes the id from the caller
        /// instead of leaving it at 0.
        /// </summary>
        public static Veiculo Create(int id_Veiculo, string dsc_Placa, string dsc_Marca, string dsc_Modelo, string dsc_Cor)
        {
            return new Veiculo
            {
                id_Veiculo = id_Veiculo,
                dsc_Placa = dsc_Placa,
                dsc_Marca = dsc_Marca,
                dsc_Modelo = dsc_Modelo,
                dsc_Cor = dsc_Cor
            };
        }

        /// <summary>
        /// Replaces the four text fields and returns the same instance. The id and Pessoas are
        /// never changed, so a vehicle keeps its identity and its links.
        /// </summary>
        public Veiculo Update(string dsc_Placa, string dsc_Marca, string dsc_Modelo, string dsc_Cor)
        {
            this.dsc_Placa = dsc_Placa;
            this.dsc_Marca = dsc_Marca;
            this.dsc_Modelo = dsc_Modelo;
            this.dsc_Cor = dsc_Cor;
            return this;
        }

        /// <summary>
        /// Copies the same four fields from another Veiculo, ignoring its id and its Pessoas.
        /// </summary>
        public Veiculo Update(Veiculo veiculo)
        {
            this.dsc_Placa = veiculo.dsc_Placa;
            this.dsc_Marca = veiculo.dsc_Marca;
            this.dsc_Modelo = veiculo.dsc_Modelo;
            this.dsc_Cor = veiculo.dsc_Cor;
            return this;
        }


        public Veiculo() { }
    }
}
