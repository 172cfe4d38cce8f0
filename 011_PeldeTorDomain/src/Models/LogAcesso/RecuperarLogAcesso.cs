/*
 * Raw access-log record: date, time, PIN and card as text, while message, area and facial are
 * integers.
 */
namespace PeldeTor.Domain.Models.LogAcesso
{
    public class RecuperarLogAcesso
    {
        #region Props
        public string  Data { get; set; }
        public string  Hora { get; set; }
        public string  PIN { get; set; }
        public int  Mensagem { get; set; }
        public string  Cartao { get; set; }
        public int Area { get; set; }
        public int Facial { get; set; }
        #endregion
    }
}
