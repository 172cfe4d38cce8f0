/*
 * Two flags for hiding the company and department columns.
 */
namespace PeldeTor.Domain.Models.GerarArquivos
{
    public class OcultarColunas
    {
        public bool colunaEmpresa { get; set; }
        public bool colunaDepartamento { get; set; }
    }
}
