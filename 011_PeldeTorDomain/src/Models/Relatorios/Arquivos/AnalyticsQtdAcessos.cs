/*
 * Wraps analytics rows of access totals with eight flags marking columns to hide.
 */
using System.Collections.Generic;

namespace PeldeTor.Domain.Models.Relatorios.Arquivos
{
    public class AnalyticsQtdAcessos
    {
        #region Propriedades
        public List<QuantidadeAcessos> Dados { get; set; }
        public AnalyticsQtdAcessosColumnsToHide ColumnsToHide { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// Dados starts empty so rows can be added at once; ColumnsToHide stays null until
        /// assigned.
        /// </summary>
        public AnalyticsQtdAcessos()
        {
            Dados = new List<QuantidadeAcessos>();
        }
        #endregion
    }

    public class AnalyticsQtdAcessosColumnsToHide
    {
        #region Propriedades
        public bool Empresa { get; set; }
        public bool Area { get; set; }
        public bool Pin { get; set; }
        public bool Data { get; set; }
        public bool Categoria { get; set; }
        public bool Visitado { get; set; }
        public bool Observacao { get; set; }
        public bool Facial { get; set; }
        #endregion
    }
}
