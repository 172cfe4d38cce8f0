/*
 * One access-total row: company, area, PIN, name, date, category and facial as text, with the
 * count in the long Total.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class QuantidadeAcessos
    {
        #region Props
        public string Empresa { get; set; }
        public string Area { get; set; }
        public string Pin { get; set; }
        public string  Nome { get; set; }
        public string Data { get; set; }
        public string Categoria { get; set; }
        public string Facial { get; set; }
        public long Total { get; set; }
        #endregion
    }
}
