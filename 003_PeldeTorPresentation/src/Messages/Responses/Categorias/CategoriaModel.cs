/*
 * Category returned to clients, with nullable visitor and active flags.
 */
namespace PeldeTor.Presentation.Messages.Responses.Categorias
{
    public class CategoriaModel
    {
        public int ID { get; set; }
        public string Descricao { get; set; }
        public short? Visitante { get; set; }
        public short? Ativo { get; set; }
    }
}
