/*
 * Gives an operator per-category read, change, insert and delete bytes. The Categorias list starts
 * empty rather than null.
 */
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Messages.Requests.Operadores
{
    public class AdicionarCategoriasAoOperadorRequest
    {
        public int id_Operador { get; set; }
        public List<CategoriaOperadorModel> Categorias { get; set; } = new();
    }
}
