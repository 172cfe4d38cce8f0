/*
 * Report and file filters: date and time bounds as nullable text, a PIN, nullable integer area,
 * operator, function, start and limit, string ids for company, category and department, and two
 * flags defaulting to false.
 */
namespace PeldeTor.Domain.Models.GerarArquivos
{
    public class Filtros
    {
        public string? dataInicial { get; set; }
        public string? dataFinal { get; set; }
        public string? horaInicial { get; set; }
        public string? horaFinal { get; set; }
        public string? PIN { get; set; }
        public int? area { get; set; }
        public bool funcionarios { get; set; }
        public bool visitantes { get; set; }
        public int? start { get; set; }
        public int? limit { get; set; }
        public int? operador { get; set; }
        public int? funcao { get; set; }
        public string? id_Empresa { get; set; }
        public string? id_Categoria { get; set; }
        public string? id_Departamento { get; set; }
    }
}
