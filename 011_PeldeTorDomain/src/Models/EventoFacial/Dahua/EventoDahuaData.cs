using System;

namespace PeldeTor.Domain.Models.EventoFacial.Dahua
{
    /**
     * Descrição da Classe: Dados do evento Dahua
     */
    public class EventoDahuaData
    {
        /// <summary>
        /// One Dahua event; Data is untyped and is read according to Code.
        /// </summary>
        public string? Code { get; set; }
        public string? Action { get; set; }
        public int? Index { get; set; }
        public object? Data { get; set; }
    }
}
