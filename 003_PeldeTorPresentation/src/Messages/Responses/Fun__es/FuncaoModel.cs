/*
 * Function entry with an id, a functional code, a description and an active flag.
 */
namespace PeldeTor.Presentation.Messages.Responses.Funções
{
    public class FuncaoModel
    {
        public int ID { get; set; }
        public string CodigoFuncional { get; set; }
        public string Descricao { get; set; }
        public short Ativo { get; set; }
    }
}
