/*
 * Input for updating a card: an int TipoCartao and a non-nullable PIN, with every other field
 * optional.
 */
namespace PeldeTor.Presentation.Messages.Requests.Cartoes
{
    public class AtualizarCartaoRequest
    {
        public int TipoCartao { get; set; }
        public string PIN { get; set; }
        public string? Externo { get; set; }
        public string? Interno { get; set; }
        public string? Validade { get; set; }
        public short? Ativo { get; set; }
    }
}
