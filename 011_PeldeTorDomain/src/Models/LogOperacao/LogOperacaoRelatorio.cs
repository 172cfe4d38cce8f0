/*
 * One operation-log report row: date, time, operator and description, all text.
 */
namespace PeldeTor.Domain.Models.LogOperacao
{
    public class LogOperacaoRelatorio
    {
        #region Props
        public string  Data { get; set; }
        public string  Hora { get; set; }
        public string Operador { get; set; }
        public string Descricao { get; set; }
        #endregion
    }
}
