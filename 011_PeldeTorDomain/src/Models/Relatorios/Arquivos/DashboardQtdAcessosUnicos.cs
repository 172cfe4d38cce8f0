/*
 * Holds unique-access dashboard rows, each with date, time, name, category, company, PIN and
 * internal card number as labelled text, plus flags to hide the category and company columns.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PeldeTor.Domain.Models.Relatorios.Arquivos
{
    public class DashboardQtdAcessosUnicos
    {
        #region Propriedades
        public List<DashboardQtdAcessosUnicosColumns> Dados { get; set; }
        public DashboardQtdAcessosUnicosColumnsToHide ColumnsToHide { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// Dados starts empty; ColumnsToHide is left null.
        /// </summary>
        public DashboardQtdAcessosUnicos()
        {
            Dados = new List<DashboardQtdAcessosUnicosColumns>();
        }
        #endregion
    }

    public class DashboardQtdAcessosUnicosColumns
    {
        [DisplayName("Data")]
        public string data { get; set; }
        [DisplayName("Hora")]
        public string hora { get; set; }
        [DisplayName("Nome")]
        public string nome { get; set; }
        [DisplayName("Categoria")]
        public string categoria { get; set; }
        [DisplayName("Empresa")]
        public string empresa { get; set; }
        [DisplayName("PIN")]
        public string pin { get; set; }
        /// <summary>
        /// cartao carries a longer label than ideNumInterno's "Cartão Int." in the access-list
        /// rows.
        /// </summary>
        [DisplayName("Cartão Número interno")]
        public string cartao { get; set; }
    }

    public class DashboardQtdAcessosUnicosColumnsToHide
    {
        public bool categoria { get; set; }
        public bool empresa { get; set; }
    }
}
