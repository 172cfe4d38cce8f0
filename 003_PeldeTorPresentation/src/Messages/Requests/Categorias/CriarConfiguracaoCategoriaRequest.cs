/*
 * Links a category to a company and a department, with lists of area and access ids; a list left
 * out arrives as null.
 */
namespace PeldeTor.Presentation.Messages.Requests.Categorias
{
    public class CriarConfiguracaoCategoriaRequest
    {
        public int Categoria { get; set; }
        public int Empresa { get; set; }
        public int Departamento { get; set; }
        public List<int> Areas { get; set; }
        public List<int> Acessos { get; set; }
    }
}
