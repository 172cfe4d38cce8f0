/*
 * Wraps a single integer Total for a day.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class TotalAcessosDia
    {
        #region Propriedades
        public int Total { get; set; }
        #endregion
    }
}
