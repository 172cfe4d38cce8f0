/*
 * Gives an operator per-function read, change, insert and delete bytes. The Funcoes list starts
 * empty rather than null.
 */
using PeldeTor.Presentation.Messages.Responses.Operadores;

namespace PeldeTor.Presentation.Messages.Requests.Operadores
{
    public class AdicionarFuncoesAoOperadorRequest
    {
        public int id_Operador { get; set; }
        public List<FuncaoOperadorModel> Funcoes { get; set; } = new();
    }
}
