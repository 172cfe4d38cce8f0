using System;

namespace PeldeTor.Domain.Models.EventoFacial.Dahua
{
    /**
     * Descrição da Classe: Informações base do evento Dahua
     */
    public class EventoBaseInfo
    {
        /// <summary>
        /// Code, action and index identifying a Dahua event.
        /// </summary>
        public string? Code { get; set; }
        public string? Action { get; set; }
        public int? Index { get; set; }
    }
}
