/*
 * Stored category configuration: its own ID plus the category, company, department, area and
 * access ids from the request.
 */
namespace PeldeTor.Presentation.Messages.Responses.Categorias
{
    public class ConfiguracaoCategoriaModel
    {
        public int ID { get; set; }
        public int Categoria { get; set; }
        public int Empresa { get; set; }
        public int Departamento { get; set; }
        public List<int> Areas { get; set; }
        public List<int> Acessos { get; set; }
    }
}
