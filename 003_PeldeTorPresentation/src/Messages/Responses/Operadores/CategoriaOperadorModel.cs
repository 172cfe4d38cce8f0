/*
 * Per-category permission for an operator, with one byte each for read, change, insert and delete.
 */
namespace PeldeTor.Presentation.Messages.Responses.Operadores
{
    public class CategoriaOperadorModel
    {
        public int Categoria { get; set; }
        public byte Ler { get; set; }
        public byte Alterar { get; set; }
        public byte Incluir { get; set; }
        public byte Deletar { get; set; }
    }
}
