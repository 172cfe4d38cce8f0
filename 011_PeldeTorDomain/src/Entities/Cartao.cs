/*
 * Abstract card entity; only subclasses can construct instances. Setters are protected, so outside
 * code changes a card only through the two Update overloads and the lifecycle methods: Desassociar
 * releases a card from its person, Associar ties it to a PIN and activates it, and Habilitar only
 * reactivates it.
 */
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using PeldeTor.Domain.Enums;
using System.Collections.Generic;

namespace PeldeTor.Domain.Entities
{
    public abstract class Cartao : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Cartao { get; protected set; }

        [Required]
        [ForeignKey(nameof(TipoCartao))]
        public int id_TipoCartao { get; protected set; }

        [StringLength(20)]
        [ForeignKey(nameof(Pessoa.PIN))]
        public string PIN { get; protected set; }

        [Display(Name = "Numero")]
        [StringLength(20)]
        public string dsc_Numero { get; protected set; }

        [Display(Name = "Interno")]
        [StringLength(20)]
        public string dsc_Interno { get; protected set; }

        [Display(Name = "Validade")]
        [StringLength(20)]
        public string dt_Validade { get; protected set; }

        [Display(Name = "Ativo")]
        public short? ind_Ativo { get; protected set; }

        public virtual Pessoa Pessoa { get; set; }

        public virtual IList<LogAcesso> LogAcessos { get; set; }

        public virtual TipoCartao TipoCartao { get; set; }

        public virtual IList<LogCartao> LogsCartao { get; set; }


        /// <summary>
        /// The enum is stored as its integer value; Externo becomes dsc_Numero and Interno becomes
        /// dsc_Interno.
        /// </summary>
        public Cartao Update(TipoCartaoEnum tipo, string PIN, string Externo, string Interno, string Validade,
            short? Ativo)
        {
            id_TipoCartao = (int)tipo;
            this.PIN = PIN;
            dsc_Numero = Externo;
            dsc_Interno = Interno;
            dt_Validade = Validade;
            ind_Ativo = Ativo;
            return this;
        }

        public Cartao Update(Cartao cartao)
        {
            id_TipoCartao = cartao.id_TipoCartao;
            PIN = cartao.PIN;
            dsc_Numero = cartao.dsc_Numero;
            dsc_Interno = cartao.dsc_Interno;
            dt_Validade = cartao.dt_Validade;
            ind_Ativo = cartao.ind_Ativo;
            return this;
        }

        /// <summary>
        /// Clears the PIN, marks the card inactive and resets dt_Validade to a fixed string
        /// literal.
        /// </summary>
        public void Desassociar()
        {
            PIN = null;
            ind_Ativo = 0;
            dt_Validade = "20371231";
        }

        /// <summary>
        /// dt_Validade is left alone, so a card released by Desassociar keeps the literal set
        /// there.
        /// </summary>
        public void Associar(string PIN)
        {
            this.PIN = PIN;
            ind_Ativo = 1;
        }

        public void Habilitar()
        {
            ind_Ativo = 1;
        }

        /// <summary>
        /// Declared with new, so it hides rather than overrides; a call through a BaseEntity
        /// reference runs the base version, which also uses MemberwiseClone.
        /// </summary>
        public new object ShallowCopy()
        {
            return MemberwiseClone();
        }
    }
}
