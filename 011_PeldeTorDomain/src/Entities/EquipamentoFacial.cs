/*
 * Holds the settings of a facial device: connection data, credentials, relay time, automatic-pass
 * and automatic-release flags, and its links to area, type, pending items, accesses and access
 * logs. The class is abstract and its mapped setters are protected, so only subclasses and the
 * members here can write them. Two Update overloads overwrite the same fifteen editable columns.
 * Separate setters handle the offline/online time strings and the unmapped in-memory values
 * ind_Online and dsc_TotalPessoas. Desabilitar only clears the active flag.
 */
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace PeldeTor.Domain.Entities
{
    /// <summary>
    /// Because the class is abstract, instances come only from subclasses. The protected setters
    /// let those subclasses assign the mapped columns directly.
    /// </summary>
    public abstract class EquipamentoFacial : BaseEntity
    {
        [Display(Name = "ID")]
        public int id_Facial { get; protected set; }

        [Required]
        [Display(Name = "Descricao")]
        [StringLength(30)]
        public string dsc_Facial {  get; protected set; }

        [Required]
        [ForeignKey("id_TipoFacial")]
        [Display(Name = "ID_TipoFacial")]
        public int id_TipoFacial { get; protected set; }

        [Required]
        [Display(Name = "URL")]
        [StringLength(200)]
        public string dsc_URL { get; protected set; }

        [Display(Name = "Observacao")]
        [StringLength(200)]
        public string? dsc_Observacao { get; protected set; }

        [Required]
        [Display(Name = "Ativo")]
        public short ind_Ativo { get; protected set; }

        [Display(Name = "Porta")]
        [StringLength(20)]
        public string? dsc_Porta { get; protected set; }

        [Required]
        [Display(Name = "Usuario")]
        [StringLength(50)]
        public string dsc_User { get; protected set; }

        /// <summary>
        /// Stored exactly as passed to either Update overload. No length limit is declared.
        /// </summary>
        [Required]
        [Display(Name = "Senha")]
        public string dsc_Senha { get; protected set; }

        [Required]
        [Display(Name = "PassagemAutomatica")]
        public short ind_PassagemAutomatica { get; protected set; }

        /// <summary>
        /// An int, unlike the short flags around it. Both Update overloads store it as given,
        /// without checking its range.
        /// </summary>
        [Required]
        [Display(Name = "TempoRele")]
        public int ind_TempoRele { get; protected set; }

        [Required]
        [Display(Name = "BaixaAutomaticaVisitante")]
        public short ind_BaixaAutomaticaVisitante { get; protected set; }

        [Required]
        [Display(Name = "BaixaAutomaticaProvisorio")]
        public short ind_BaixaAutomaticaProvisorio { get; protected set; }

        [Display(Name = "ServidorEventos")]
        [StringLength(200)]
        public string? dsc_ServidorEventos { get; protected set; }

        /// <summary>
        /// Not written by either Update overload. Only SetDataHoraOffline changes it, and that
        /// method does not check the 14-character limit.
        /// </summary>
        [Display(Name = "DataHoraOffline")]
        [StringLength(14)]
        public string? dsc_DataHoraOffline { get; protected set; }

        /// <summary>
        /// Same handling as the offline value: only SetDataHoraOnline writes it.
        /// </summary>
        [Display(Name = "DataHoraOnline")]
        [StringLength(14)]
        public string? dsc_DataHoraOnline { get; protected set; }

        [Display(Name = "dsc_Series")]
        [StringLength(50)]
        public string? dsc_Series { get; protected set; }

        [Display(Name = "ValidacaoOnline")]
        public short? ind_ValidacaoOnline { get; protected set; }

        /// <summary>
        /// Not mapped, so it is never stored. It starts false and holds whatever SetStatus last
        /// set.
        /// </summary>
        [NotMapped]
        public bool ind_Online { get; private set; }

        /// <summary>
        /// Not mapped. It starts at 0 and changes only through SetTotalPessoas.
        /// </summary>
        [NotMapped]
        public long dsc_TotalPessoas { get; private set; }

        public virtual AreaEquipamentoFacial AreaEquipamentoFacial { get; set; }

        public virtual TipoEquipamentoFacial TipoEquipamentoFacial { get; set; }

        public virtual IList<PendenciasFacial> PendenciasFacial { get; set; }

        public virtual IList<Acesso> Acessos { get; set; }

        public virtual IList<LogAcesso> LogAcessos { get; set; }

        /// <summary>
        /// Overwrites the fifteen editable columns at once, nulls included, and returns this
        /// instance. It leaves id_Facial, both date-time strings, the two unmapped values and all
        /// navigation properties unchanged.
        /// </summary>
        public EquipamentoFacial Update(
            string dsc_Facial,
            int id_TipoFacial,
            string dsc_URL,
            string? dsc_Observacao,
            short ind_ativo,
            string? dsc_Porta,
            string dsc_User,
            string dsc_Senha,
            short ind_PassagemAutomatica,
            int ind_TempoRele,
            short ind_BaixaAutomaticaVisitante,
            short ind_BaixaAutomaticaProvisorio,
            string? dsc_ServidorEventos,
            string? dsc_Series,
            short? ind_ValidacaoOnline
            )
        {
            this.dsc_Facial = dsc_Facial;
            this.id_TipoFacial = id_TipoFacial;
            this.dsc_URL = dsc_URL;
            this.dsc_Observacao = dsc_Observacao;
            this.ind_Ativo = ind_ativo;
            this.dsc_Porta = dsc_Porta;
            this.dsc_User = dsc_User;
            this.dsc_Senha = dsc_Senha;
            this.ind_PassagemAutomatica = ind_PassagemAutomatica;
            this.ind_TempoRele = ind_TempoRele;
            this.ind_BaixaAutomaticaVisitante = ind_BaixaAutomaticaVisitante;
            this.ind_BaixaAutomaticaProvisorio = ind_BaixaAutomaticaProvisorio;
            this.dsc_ServidorEventos = dsc_ServidorEventos;
            this.dsc_Series = dsc_Series;
            this.ind_ValidacaoOnline = ind_ValidacaoOnline;
           return this;
        }



        /// <summary>
        /// Copies the same fifteen columns from another instance. Acessos is replaced only when the
        /// source list is non-null, so a source without an Acessos list keeps the current one.
        /// </summary>
        public EquipamentoFacial Update(EquipamentoFacial equipamento)
        {
            dsc_Facial = equipamento.dsc_Facial;
            id_TipoFacial = equipamento.id_TipoFacial;
            dsc_URL = equipamento.dsc_URL;
            dsc_Observacao = equipamento.dsc_Observacao;
            ind_Ativo = equipamento.ind_Ativo;
            dsc_Porta = equipamento.dsc_Porta;
            dsc_User = equipamento.dsc_User;
            dsc_Senha = equipamento.dsc_Senha;
            ind_PassagemAutomatica = equipamento.ind_PassagemAutomatica;
            ind_TempoRele = equipamento.ind_TempoRele;
            ind_BaixaAutomaticaVisitante = equipamento.ind_BaixaAutomaticaVisitante;
            ind_BaixaAutomaticaProvisorio = equipamento.ind_BaixaAutomaticaProvisorio;
            dsc_ServidorEventos = equipamento.dsc_ServidorEventos;
            dsc_Series = equipamento.dsc_Series;
            ind_ValidacaoOnline = equipamento.ind_ValidacaoOnline;
            // The null check keeps the existing links when the source has no list. An empty list
            // still replaces them, which leaves no accesses.
            if (equipamento.Acessos != null) { Acessos = equipamento.Acessos; }
            return this;
        }

        /// <summary>
        /// Changes only the in-memory flag. Because ind_Online is not mapped, nothing is persisted.
        /// </summary>
        public void SetStatus(bool status)
        {
            this.ind_Online = status;
        }
        /// <summary>
        /// Stores the count in the unmapped field and does not persist it.
        /// </summary>
        public void SetTotalPessoas(long quantidade)
        {
            this.dsc_TotalPessoas = quantidade;
        }

        /// <summary>
        /// Stores the string unchanged. No format or length check is made.
        /// </summary>
        public void SetDataHoraOffline(string dataHora)
        {
            this.dsc_DataHoraOffline = dataHora;
        }
        
        public void SetDataHoraOnline(string dataHora)
        {
            this.dsc_DataHoraOnline = dataHora;
        }

        /// <summary>
        /// Sets the active flag to 0 and changes nothing else. The entity is not removed.
        /// </summary>
        public void Desabilitar()
        {
            ind_Ativo = 0;
        }
    }
}
