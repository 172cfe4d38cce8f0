/*
 * Operator returned to clients: the update fields plus its ID and optional lists of category and
 * function permissions. It has no password field.
 */
namespace PeldeTor.Presentation.Messages.Responses.Operadores
{
    public class OperadorModel
    {
        public int ID { get; set; }
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public short Ativo { get; set; }
        public short? Coacao { get; set; }
        public short? TrocarSenha { get; set; }
        public short? FuncaoAutomatica { get; set; }
        public List<CategoriaOperadorModel>? Categorias { get; set; }
        public List<FuncaoOperadorModel>? Funcoes { get; set; }
    }
}
