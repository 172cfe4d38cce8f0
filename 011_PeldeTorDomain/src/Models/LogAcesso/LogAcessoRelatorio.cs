/*
 * One access-log report row, with every field held as text, date and time included, covering
 * person, category, card, area, event, company and department.
 */
namespace PeldeTor.Domain.Models.LogAcesso
{
    public class LogAcessoRelatorio
    {
        #region Props
        public string  Data { get; set; }
        public string  Hora { get; set; }
        public string  PIN { get; set; }
        public string  Pessoa { get; set; }
        public string  Categoria { get; set; }
        public string  Cartao { get; set; }
        public string  Area { get; set; }
        public string  Evento { get; set; }
        public string Empresa { get; set; }
        public string Departamento { get; set; }
        #endregion
    }
}
