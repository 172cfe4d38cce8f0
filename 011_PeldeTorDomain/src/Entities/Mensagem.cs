/*
 * Holds a message text and a separate display text, each up to 200 characters, along with the
 * access logs that point to the message. It has no factory or mutators.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    public class Mensagem : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Mensagem { get; private set; }

        [Display(Name = "Mensagem")]
        [StringLength(200)]
        public string dsc_Mensagem { get; private set; }

        [Display(Name = "MensagemDisplay")]
        [StringLength(200)]
        public string dsc_MensagemDisplay { get; private set; }

        public virtual List<LogAcesso> LogsAcesso { get; set; }

        public Mensagem() { }
    }
}
