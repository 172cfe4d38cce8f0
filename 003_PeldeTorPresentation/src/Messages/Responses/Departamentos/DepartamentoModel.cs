/*
 * Department returned to clients; here Ativo may be null, unlike in the request.
 */
namespace PeldeTor.Presentation.Messages.Responses.Departamentos
{
    public class DepartamentoModel
    {
        public int ID { get; set; }
        public string Descricao { get; set; }
        public short? Ativo { get; set; }
    }
}
