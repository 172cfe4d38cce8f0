namespace PeldeTor.Domain.Models.EventoFacial.Dahua
{
    /**
    * Descrição da Classe: Status da porta
    */
    public class DoorStatus
    {
        /// <summary>
        /// Door state text as reported by the device.
        /// </summary>
        public string Status { get; set; }
    }
}
