/*
 * On or off status report for the equipment at the given IP.
 */
namespace PeldeTor.Presentation.Messages.Requests.Eventos
{
    public class EquipamentoOnOff
    {
        public string IP { get; set; }
        public bool ON { get; set; }
    }
}
