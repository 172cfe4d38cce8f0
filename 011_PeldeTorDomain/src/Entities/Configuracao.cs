/*
 * Holds one configurable field parameter with its size and four nullable short flags, plus a list
 * of PessoaCampoConfig rows. Every mapped property has a private setter, so other classes set
 * values only through the static Create factory or one of the two Update overloads. Create leaves
 * id_Configuracao at zero. Both Update overloads overwrite all six settings, nulls included, and
 * never touch the key or the PessoasCampoConfig list.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Configuracao : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Configuracao { get; private set; }

        [Required]
        [Display(Name = "Parametro")]
        [StringLength(100)]
        public string dsc_Parametro { get; private set; }

        [Required]
        [Display(Name = "Tamanho")]
        public int dsc_TamanhoCampo { get; private set; }

        [Display(Name = "Habilitado")]
        public short? ind_Habilitado { get; private set; }

        [Display(Name = "Obrigatorio")]
        public short? ind_Obrigatorio { get; private set; }

        [Display(Name = "Pessoa")]
        public short? ind_Pessoa { get; private set; }

        [Display(Name = "Visitante")]
        public short? ind_Visitante { get; private set; }

        public IList<PessoaCampoConfig> PessoasCampoConfig { get; set; }

        /// <summary>
        /// Builds a new instance from the given values. The parameters dsc_Habilitado and
        /// dsc_Obrigatorio go into ind_Habilitado and ind_Obrigatorio, and a null flag is stored as
        /// null.
        /// </summary>
        public static Configuracao Create(
            string dsc_Parametro,
            int dsc_TamanhoCampo,
            short? dsc_Habilitado,
            short? dsc_Obrigatorio,
            short? ind_Pessoa,
            short? ind_Visitante
            ) 
        {
            return new Configuracao
            {
                dsc_Parametro = dsc_Parametro,
                dsc_TamanhoCampo = dsc_TamanhoCampo,
                ind_Habilitado = dsc_Habilitado,
                ind_Obrigatorio = dsc_Obrigatorio,
                ind_Pessoa = ind_Pessoa,
                ind_Visitante = ind_Visitante
            };
        }

        /// <summary>
        /// Overwrites every setting in place, even with null values, and returns the same instance
        /// so calls can be chained.
        /// </summary>
        public Configuracao Update(
            string dsc_Parametro,
            int dsc_TamanhoCampo,
            short? dsc_Habilitado,
            short? dsc_Obrigatorio,
            short? ind_Pessoa,
            short? ind_Visitante
            )
        {
            this.dsc_Parametro = dsc_Parametro;
            this.dsc_TamanhoCampo = dsc_TamanhoCampo;
            this.ind_Habilitado = dsc_Habilitado;
            this.ind_Obrigatorio = dsc_Obrigatorio;
            this.ind_Pessoa = ind_Pessoa;
            this.ind_Visitante = ind_Visitante;
            return this;
        }

        /// <summary>
        /// Copies the six settings from another instance onto this one and keeps this
        /// id_Configuracao and PessoasCampoConfig. A null argument throws NullReferenceException on
        /// the first read.
        /// </summary>
        public Configuracao Update(Configuracao configuracao)
        {
            dsc_Parametro = configuracao.dsc_Parametro;
            dsc_TamanhoCampo = configuracao.dsc_TamanhoCampo;
            ind_Habilitado = configuracao.ind_Habilitado;
            ind_Obrigatorio = configuracao.ind_Obrigatorio;
            ind_Pessoa = configuracao.ind_Pessoa;
            ind_Visitante = configuracao.ind_Visitante;
            return this;
        }

    }
}
