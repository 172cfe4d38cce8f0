/*
 * Holds rows for an acceptance-log dashboard file with per-column hide flags. Each row field is
 * text with a DisplayName, so the header can differ from the property name, e.g. aceiteHora
 * appears as "Horário".
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PeldeTor.Domain.Models.Relatorios.Arquivos
{
    public class DashboardLogAceite
    {
        #region Propriedades
        public List<DashboardLogAceiteColumns> Dados { get; set; }
        public DashboardLogAceiteColumnsToHide ColumnsToHide { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// Dados starts empty; ColumnsToHide remains null until set.
        /// </summary>
        public DashboardLogAceite()
        {
            Dados = new List<DashboardLogAceiteColumns>();
        }
        #endregion
    }

    public class DashboardLogAceiteColumns
    {
        [DisplayName("ID")]
        public string id { get; set; }
        [DisplayName("Nome")]
        public string Nome { get; set; }
        [DisplayName("Data")]
        public string aceiteData { get; set; }
        [DisplayName("Horário")]
        public string aceiteHora { get; set; }
        [DisplayName("Categoria")]
        public string categoria { get; set; }
        [DisplayName("Empresa")]
        public string empresa { get; set; }
        [DisplayName("Observação")]
        public string observacao { get; set; }
        [DisplayName("Aceite")]
        public string aceiteDescricao { get; set; }
    }
    /// <summary>
    /// Flags cover only four of the eight columns: time, category, company and observation.
    /// </summary>
    public class DashboardLogAceiteColumnsToHide
    {
        public bool aceiteHora { get; set; }
        public bool categoria { get; set; }
        public bool empresa { get; set; }
        public bool observacao { get; set; }
    }

}
