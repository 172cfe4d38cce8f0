/*
 * Carries a starting card string, an int quantidade, a validity string and a type; unlike
 * AtualizarCartaoRequest, the type here is TipoCartaoEnum rather than an int.
 */
using PeldeTor.Domain.Enums;

namespace PeldeTor.Presentation.Messages.Requests.Cartoes
{
    public class CriarCartoesRequest
    {
        public string cartaoInicial { get; set; }
        public int quantidade { get; set; }
        public string validade { get; set; }
        public TipoCartaoEnum tipo { get; set; }
    }
}
