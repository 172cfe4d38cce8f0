/*
 * Grants one operator four permissions over one category: read, change, include and delete, each
 * stored as a byte. Create sets both ids and all four bytes. The Update overloads change only the
 * four permission bytes and never the ids, and SetIdOperador is the only method that moves a row
 * to another operator afterwards. id_CategoriaOperador is never assigned here.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;

namespace PeldeTor.Domain.Entities
{
    public class CategoriaOperador : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_CategoriaOperador { get; private set; }

        [Required]
        [ForeignKey("id_categoria")]
        [Display(Name = "Categoria")]
        public int id_Categoria { get; private set; }

        [Required]
        [ForeignKey("id_operador")]
        [Display(Name = "Operador")]
        public int id_Operador { get; private set; }

        /// <summary>
        /// The permission bytes take any value from 0 to 255; nothing here limits them to 0 or 1.
        /// </summary>
        [Required]
        [Display(Name = "Ler")]
        public byte ind_Ler { get; private set; }

        [Required]
        [Display(Name = "Alterar")]
        public byte ind_Alterar { get; private set; }

        [Required]
        [Display(Name = "Incluir")]
        public byte ind_Incluir { get; private set; }

        [Required]
        [Display(Name = "Deletar")]
        public byte ind_Deletar { get; private set; }

        public virtual Categoria Categoria { get; set; }

        public virtual Operador Operador { get; set; }

        public static CategoriaOperador Create(int id_Categoria, int id_Operador, byte Ler, byte Alterar, byte Incluir,
            byte Deletar)
        {
            return new CategoriaOperador
            {
                id_Categoria = id_Categoria,
                id_Operador = id_Operador,
                ind_Ler = Ler,
                ind_Alterar = Alterar,
                ind_Incluir = Incluir,
                ind_Deletar = Deletar,
            };
        }

        public CategoriaOperador Update(byte Ler, byte Alterar, byte Incluir, byte Deletar)
        {
            ind_Ler = Ler;
            ind_Alterar = Alterar;
            ind_Incluir = Incluir;
            ind_Deletar = Deletar;
            return this;
        }

        /// <summary>
        /// Copies only the permission bytes from another row, so it can copy one operator's rights
        /// onto a row for a different category or operator; a null argument throws.
        /// </summary>
        public CategoriaOperador Update(CategoriaOperador categoria)
        {
            ind_Ler = categoria.ind_Ler;
            ind_Alterar = categoria.ind_Alterar;
            ind_Incluir = categoria.ind_Incluir;
            ind_Deletar = categoria.ind_Deletar;
            return this;
        }
        
        public void SetIdOperador(int id)
        {
            id_Operador = id;
        }
    }
}
