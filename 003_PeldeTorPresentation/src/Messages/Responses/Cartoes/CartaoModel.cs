/*
 * Card tied to a person's PIN, with a card type id, optional external and internal codes, and a
 * validity kept as a string.
 */
namespace PeldeTor.Presentation.Messages.Responses.Cartoes
{
    public class CartaoModel
    {
        public int ID { get; set; }
        public int TipoCartao { get; set; }
        public string PIN { get; set; }
        public string? Externo { get; set; }
        public string? Interno { get; set; }
        public string Validade { get; set; }
        public short? Ativo { get; set; }
    }
}
