/*
 * Holds one access rule: a required description, nullable short flags for each weekday, holidays
 * and double entry, and start and end hour strings of at most four characters. Every property has
 * a private setter, so Create and the two Update overloads are the only ways shown to set them.
 * Create fills a new instance through its object initializer, and both Updates overwrite all
 * twelve fields in place and return the same instance for chaining. The three navigation lists tie
 * the rule to people, facial devices and category configurations.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.ComponentModel.DataAnnotations;
using System.Collections.Generic;

namespace PeldeTor.Domain.Entities
{
    public class Acesso : BaseEntity
    {
        /// <summary>
        /// No method here assigns id_Acesso, so an instance from Create keeps the default 0 until
        /// something else sets it.
        /// </summary>
        [Display(Name = "ID")]
        public int id_Acesso { get; private set; }

        [Required]
        [StringLength(50)]
        public string dsc_Acesso { get; private set; }

        /// <summary>
        /// The day flags accept any short value or null; nothing in this class limits them to
        /// particular values.
        /// </summary>
        [Display(Name = "Domingo")]
        public short? ind_Domingo { get; private set; }

        [Display(Name = "Segunda")]
        public short? ind_Segunda { get; private set; }

        [Display(Name = "Terca")]
        public short? ind_Terca { get; private set; }

        [Display(Name = "Quarta")]
        public short? ind_Quarta { get; private set; }

        [Display(Name = "Quinta")]
        public short? ind_Quinta { get; private set; }

        [Display(Name = "Sexta")]
        public short? ind_Sexta { get; private set; }

        [Display(Name = "Sabado")]
        public short? ind_Sabado { get; private set; }

        [Display(Name = "Feriado")]
        public short? ind_Feriado { get; private set; }

        [Display(Name = "DuplaEntrada")]
        public short? ind_DuplaEntrada { get; private set; }

        /// <summary>
        /// Both hour strings are stored as given; the class does not parse them or check that the
        /// start comes before the end.
        /// </summary>
        [Display(Name = "HoraInicial")]
        [StringLength(4)]
        public string hr_HoraInicial { get; private set; }

        [Display(Name = "HoraFinal")]
        [StringLength(4)]
        public string hr_HoraFinal { get; private set; }

        /// <summary>
        /// These lists are not initialized here, so they are null on a fresh instance until
        /// assigned.
        /// </summary>
        public virtual IList<Pessoa> Pessoas { get; set; }
        public virtual IList<EquipamentoFacial> EquipamentosFaciais { get; set; }
        public virtual IList<ConfiguracaoCategoriaAcesso> ConfiguracoesCategoriasAcessos { get; set; }

        public static Acesso Create(string Descricao, short? ind_Domingo, short? ind_Segunda, short? ind_Terca, short? ind_Quarta, short? ind_Quinta, short? ind_Sexta, short? ind_Sabado, short? ind_Feriado, short? ind_DuplaEntrada, string hr_HoraInicial, string hr_HoraFinal)
        {
            return new Acesso
            {
                dsc_Acesso = Descricao,
                ind_Domingo = ind_Domingo,
                ind_Segunda = ind_Segunda,
                ind_Terca = ind_Terca,
                ind_Quarta = ind_Quarta,
                ind_Quinta = ind_Quinta,
                ind_Sexta = ind_Sexta,
                ind_Sabado = ind_Sabado,
                ind_Feriado = ind_Feriado,
                ind_DuplaEntrada = ind_DuplaEntrada,
                hr_HoraInicial = hr_HoraInicial,
                hr_HoraFinal = hr_HoraFinal
            };
        }

        /// <summary>
        /// Every field is overwritten, so passing null for a flag clears it instead of keeping the
        /// old value.
        /// </summary>
        public Acesso Update(string Descricao, short? ind_Domingo, short? ind_Segunda, short? ind_Terca, short? ind_Quarta, short? ind_Quinta, short? ind_Sexta, short? ind_Sabado, short? ind_Feriado, short? ind_DuplaEntrada, string hr_HoraInicial, string hr_HoraFinal)
        {
            dsc_Acesso = Descricao;
            this.ind_Domingo = ind_Domingo;
            this.ind_Segunda = ind_Segunda;
            this.ind_Terca = ind_Terca;
            this.ind_Quarta = ind_Quarta;
            this.ind_Quinta = ind_Quinta;
            this.ind_Sexta = ind_Sexta;
            this.ind_Sabado = ind_Sabado;
            this.ind_Feriado = ind_Feriado;
            this.ind_DuplaEntrada = ind_DuplaEntrada;
            this.hr_HoraInicial = hr_HoraInicial;
            this.hr_HoraFinal = hr_HoraFinal;
            return this;
        }

        /// <summary>
        /// Copies the same twelve fields from another instance but leaves id_Acesso and the
        /// navigation lists untouched; a null argument throws NullReferenceException.
        /// </summary>
        public Acesso Update(Acesso acesso)
        {
            dsc_Acesso = acesso.dsc_Acesso;
            ind_Domingo = acesso.ind_Domingo;
            ind_Segunda = acesso.ind_Segunda;
            ind_Terca = acesso.ind_Terca;
            ind_Quarta = acesso.ind_Quarta;
            ind_Quinta = acesso.ind_Quinta;
            ind_Sexta = acesso.ind_Sexta;
            ind_Sabado = acesso.ind_Sabado;
            ind_Feriado = acesso.ind_Feriado;
            ind_DuplaEntrada = acesso.ind_DuplaEntrada;
            hr_HoraInicial = acesso.hr_HoraInicial;
            hr_HoraFinal = acesso.hr_HoraFinal;
            return this;
        }
    }
}
