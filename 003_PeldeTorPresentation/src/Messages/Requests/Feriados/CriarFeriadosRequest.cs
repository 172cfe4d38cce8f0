/*
 * Holiday create payload; the date arrives as a string, not as a parsed date.
 */
namespace PeldeTor.Presentation.Messages.Requests.Feriados
{
    public class CriarFeriadosRequest
    {
        public string Descricao { get; set; }
        public string Data { get; set; }
        public short Ativo { get; set; }
    }
}
