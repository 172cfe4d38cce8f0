/*
 * Holiday returned to clients; the date stays a string, as in the create request.
 */
namespace PeldeTor.Presentation.Messages.Responses.Feriados
{
    public class FeriadoModel
    {
        public int ID { get; set; }
        public string Descricao { get; set; }
        public string Data { get; set; }
        public short Ativo { get; set; }
    }
}
