/*
 * One count row: Quantidade people per company, area and category combination.
 */
namespace PeldeTor.Domain.Models.Areas;

public class PessoasPorArea
{
    public int Quantidade { get; set; }
    public string Empresa { get; set; }
    public string Area { get; set; }
    public string Categoria { get; set; }
}
