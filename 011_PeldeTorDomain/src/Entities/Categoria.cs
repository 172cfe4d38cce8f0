/*
 * Holds a category with a description of up to 200 characters and nullable visitor and active
 * flags, plus lists of people and operator permission rows. Create builds a new instance, and both
 * Update overloads overwrite the three fields and return this; id_Categoria is never assigned
 * here.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using System.Collections.Generic;

namespace PeldeTor.Domain.Entities
{
    public class Categoria : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Categoria { get; private set; }

        [Display(Name = "Categoria")]
        [StringLength(200)]
        public string dsc_Categoria { get; private set; }

        [Display(Name = "Visitante")]
        public short? ind_Visitante { get; private set; }

        [Display(Name = "Ativo")]
        public short? ind_Ativo { get; private set; }

        public virtual IList<Pessoa> Pessoas { get; set; }
        public virtual IList<CategoriaOperador> Operadores { get; set; }

        /// <summary>
        /// Both flags are short? and come in the order visitor then active, so swapped arguments
        /// still compile without error.
        /// </summary>
        public static Categoria Create(string descricao, short? visitante, short? ativo)
        {
            return new Categoria
            {
                dsc_Categoria = descricao,
                ind_Ativo = ativo,
                ind_Visitante = visitante
            };
        }

        public Categoria Update(string descricao, short? visitante, short? ativo)
        {
            dsc_Categoria = descricao;
            ind_Ativo = ativo;
            ind_Visitante = visitante;
            return this;
        }

        public Categoria Update(Categoria categoria)
        {
            dsc_Categoria = categoria.dsc_Categoria;
            ind_Ativo = categoria.ind_Ativo;
            ind_Visitante = categoria.ind_Visitante;
            return this;
        }
    }
}
