/*
 * Holds a Dahua event with its channel and list of entries, and the reply model built from an
 * access verdict.
 */
using System.Collections.Generic;

using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Models.EventoFacial;

namespace PeldeTor.Domain.Models.EventoFacial.Dahua
{
    /**
     * Descrição da Classe: Evento gerado pelo equipamento Dahua
     */
    public class EventoDahua : EventoBase
    {
        public string? Channel { get; set; }
        public List<EventoDahuaData>? Events { get; set; }
    }

    public class EventoResponseDahua
    {
        public string code { get; set; }
        public string message { get; set; }
        public string auth { get; set; }
        public EventoResponseDahua() { }
        /// <summary>
        /// code is always "200" whatever the verdict, and auth becomes text, e.g. liberado false
        /// gives auth "false".
        /// </summary>
        public EventoResponseDahua(ValidacaoAcessoResponse validacaoBase)
        {
            this.code = "200";
            this.message = validacaoBase.mensagem;
            this.auth = validacaoBase.liberado ? "true" : "false";
        }
    }
}
