/*
 * Filters for the access-log report: optional date and hour bounds as strings, an optional area
 * id, two boolean people filters, and optional paging start and limit.
 */
namespace PeldeTor.Presentation.Messages.Requests.Relatorios
{
    public class FiltrarLogsDeAcessoRequest
    {
        public string? dataInicial { get; set; }
        public string? dataFinal { get; set; }
        public string? horaInicial { get; set; }
        public string? horaFinal { get; set; }
        public int? area { get; set; }
        public bool funcionarios { get; set; }
        public bool visitantes { get; set; }
        public int? start { get; set; }
        public int? limit { get; set; }
    }
}
