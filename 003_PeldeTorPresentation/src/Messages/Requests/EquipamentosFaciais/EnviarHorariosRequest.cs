/*
 * Two id lists, devices and accesses, with the lowercase names used on the wire.
 */
namespace PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais
{
    public class EnviarHorariosRequest
    {
        public List<int> equipamentos { get; set; }
        public List<int> acessos { get; set; }
    }
}
