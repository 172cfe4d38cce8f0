/*
 * Company create payload: a description, an active flag and an optional note.
 */
namespace PeldeTor.Presentation.Messages.Requests.Empresas
{
    public class CriarEmpresaRequest
    {
        public string Descricao { get; set; }
        public short Ativo { get; set; }
        public string? Observacao { get; set; }
    }
}
