/*
 * Holds per-area count rows of company, area, category and quantity, with flags to hide the
 * company and category columns. Dados starts as an empty list and ColumnsToHide as null.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PeldeTor.Domain.Models.Relatorios.Arquivos
{
    public class DashboardQtdPorArea
    {
        #region Propriedades
        public List<DashboardQtdPorAreaColumns> Dados { get; set; }
        public DashboardQtdPorAreaColumnsToHide ColumnsToHide { get; set; }
        #endregion

        #region Construtores
        public DashboardQtdPorArea()
        {
            Dados = new List<DashboardQtdPorAreaColumns>();
        }
        #endregion
    }

    public class DashboardQtdPorAreaColumns
    {
        [DisplayName("Empresa")]
        public string empresa { get; set; }
        [DisplayName("Area")]
        public string area { get; set; }
        [DisplayName("Categoria")]
        public string categoria { get; set; }
        /// <summary>
        /// The only numeric column; the rest are labelled text.
        /// </summary>
        [DisplayName("Quantidade")]
        public int quantidade { get; set; }
    }

    public class DashboardQtdPorAreaColumnsToHide
    {
        public bool empresa { get; set; }
        public bool categoria { get; set; }
    }
}
