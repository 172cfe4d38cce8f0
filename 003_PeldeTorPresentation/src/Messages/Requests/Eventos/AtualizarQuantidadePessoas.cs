/*
 * Reports a person count, as a 64-bit number, for the device at the given IP.
 */
namespace PeldeTor.Presentation.Messages.Requests.Eventos
{
    public class AtualizarQuantidadePessoas
    {
        public string IP { get; set; }
        public long Quantidade { get; set; }
    }
}
