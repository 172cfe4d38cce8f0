/*
 * Wraps a single integer Total for a month.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class TotalAcessosMes
    {
        #region Propriedades
        public int Total { get; set; }
        #endregion
    }
}
