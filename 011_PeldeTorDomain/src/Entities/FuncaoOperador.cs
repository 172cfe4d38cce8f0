/*
 * Grants one Operador four byte permissions on one Funcao. Create sets both ids and the four
 * values. Both Update overloads change only the permissions and leave the two ids alone.
 * SetIdOperador is the only member that reassigns the operator after creation.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class FuncaoOperador : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_FuncaoOperador { get; private set; }

        [Required]
        [ForeignKey("id_funcao")]
        [Display(Name = "Funcao")]
        public int id_Funcao { get; private set; }

        [Required]
        [ForeignKey("id_operador")]
        [Display(Name = "Operador")]
        public int id_Operador { get; private set; }

        /// <summary>
        /// Held as a byte, and nothing here limits it to 0 or 1. Any value from 0 to 255 is stored
        /// as given, and the same holds for the other three permissions.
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

        public virtual Funcao Funcao { get; set; }

        public virtual Operador Operador { get; set; }


        /// <summary>
        /// The permissions are passed in the order Ler, Alterar, Incluir, Deletar. Swapping
        /// arguments would grant the wrong rights without any error.
        /// </summary>
        public static FuncaoOperador Create(
            int id_Funcao,
            int id_Operador,
            byte Ler,
            byte Alterar,
            byte Incluir,
            byte Deletar
            )
        {
            return new FuncaoOperador
            {
                id_Funcao = id_Funcao,
                id_Operador = id_Operador,
                ind_Ler = Ler,
                ind_Alterar = Alterar,
                ind_Incluir = Incluir,
                ind_Deletar = Deletar
            };
        }


        /// <summary>
        /// Replaces all four permissions in place and returns the same instance.
        /// </summary>
        public FuncaoOperador Update(
                byte Ler,
                byte Alterar,
                byte Incluir,
                byte Deletar
                )
        {
            ind_Ler = Ler;
            ind_Alterar = Alterar;
            ind_Incluir = Incluir;
            ind_Deletar = Deletar;
            return this;
        }

        /// <summary>
        /// Copies only the four permissions from another row and ignores its ids, so this row keeps
        /// its own function and operator.
        /// </summary>
        public FuncaoOperador Update(FuncaoOperador funcao)
        {
            ind_Ler = funcao.ind_Ler;
            ind_Alterar = funcao.ind_Alterar;
            ind_Incluir = funcao.ind_Incluir;
            ind_Deletar = funcao.ind_Deletar;
            return this;
        }

        /// <summary>
        /// The only member that changes id_Operador after Create. It does not touch the Operador
        /// navigation property.
        /// </summary>
        public void SetIdOperador(int id)
        {
            this.id_Operador = id;
        }
    }
}
