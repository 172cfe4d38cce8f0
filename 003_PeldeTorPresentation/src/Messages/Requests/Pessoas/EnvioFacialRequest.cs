/*
 * Applies one facial operation, chosen by the enum, to the listed PINs on the listed devices.
 */
using PeldeTor.Domain.Enums;

namespace PeldeTor.Presentation.Messages.Requests.Pessoas
{
    public class EnvioFacialRequest
    {
        public List<int> equipamentos { get; set; }
        public List<string> PINs { get; set; }
        public TipoOperacaoFacialEnum operacao { get; set; }
    }
}
