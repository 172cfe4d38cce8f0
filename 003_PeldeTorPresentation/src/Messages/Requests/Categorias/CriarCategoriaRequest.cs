/*
 * Create payload for a category: a description plus two optional short flags that stay null when
 * omitted.
 */
namespace PeldeTor.Presentation.Messages.Requests.Categorias
{
    public class CriarCategoriaRequest
    {
        public string Descricao { get; set; }
        public short? Ativo { get; set; }
        public short? Visitante { get; set; }
    }
}
