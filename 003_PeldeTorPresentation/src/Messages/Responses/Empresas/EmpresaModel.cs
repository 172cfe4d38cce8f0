/*
 * Company returned to clients, mirroring the create request plus its ID.
 */
namespace PeldeTor.Presentation.Messages.Responses.Empresas
{
    public class EmpresaModel
    {
        public int ID { get; set; }
        public string Descricao { get; set;}
        public short Ativo { get; set; }
        public string? Observacao { get; set; }
    }
}
