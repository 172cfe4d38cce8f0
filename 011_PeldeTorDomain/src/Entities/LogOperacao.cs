/*
 * Records one operator action as an operator id, a function id, a date and time held as text, and
 * a free description. Create builds the record, and SetOperadorID can change the operator id
 * afterwards.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class LogOperacao : BaseEntity
    {
        /// <summary>
        /// Create never sets this, so it stays at the int default of 0 until something else assigns
        /// it.
        /// </summary>
        [Display(Name = "ID")]
        public int id_LogOperacao { get; private set; }

        [Required]
        [ForeignKey("id_Operador")]
        [Display(Name = "Operador")]
        public int id_Operador { get; private set; }

        [Required]
        [ForeignKey("id_Funcao")]
        [Display(Name = "Funcao")]
        public int id_Funcao { get; private set; }

        [Display(Name = "Data")]
        [StringLength(8)]
        public string dt_Operacao { get; private set; }

        [Display(Name = "Hora")]
        [StringLength(4)]
        public string hr_Operacao { get; private set; }

        [Display(Name = "Descricao")]
        public string dsc_Operacao { get; private set; }

        public virtual Operador Operador { get; set; }
        public virtual Funcao Funcao { get; set; }

        /// <summary>
        /// Values are copied as given. Create checks no length or format, so the 8- and 4-character
        /// limits matter only where attribute validation or the mapping applies them.
        /// </summary>
        public static LogOperacao Create(int id_Operador, int id_Funcao, string dt_Operacao, string hr_Operacao, string dsc_Operacao)
        {
            return new LogOperacao
            {
                id_Operador = id_Operador,
                id_Funcao = id_Funcao,
                dt_Operacao = dt_Operacao,
                hr_Operacao = hr_Operacao,
                dsc_Operacao = dsc_Operacao
            };
        }

        /// <summary>
        /// This is the only public way to change a scalar after Create, and it touches only the
        /// operator id.
        /// </summary>
        public void SetOperadorID(int id) 
        {
            id_Operador = id;
        }


        public LogOperacao() { }
    }
}
