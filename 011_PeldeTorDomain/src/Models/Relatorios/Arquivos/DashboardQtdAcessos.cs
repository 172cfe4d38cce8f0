/*
 * Holds access-list dashboard rows and flags for hiding optional columns. Row fields are text
 * labelled by DisplayName attributes; five columns can be hidden, while date, time, name, ID,
 * internal card and event have no flag.
 */
using System.Collections.Generic;
using System.ComponentModel;

namespace PeldeTor.Domain.Models.Relatorios.Arquivos
{
    public class DashboardQtdAcessos
    {
        #region Propriedades
        public List<DashboardQtdAcessosColumns> Dados { get; set; }
        public DashboardQtdAcessosColumnsToHide ColumnsToHide { get; set; }
        #endregion

        #region Construtores
        /// <summary>
        /// Dados starts empty; ColumnsToHide is not created here and stays null until assigned.
        /// </summary>
        public DashboardQtdAcessos()
        {
            Dados = new List<DashboardQtdAcessosColumns>();
        }
        #endregion
    }

    public class DashboardQtdAcessosColumns
    {
        [DisplayName("Data")]
        public string data { get; set; }
        [DisplayName("Hora")]
        public string hora { get; set; }
        [DisplayName("Nome")]
        public string nome { get; set; }
        /// <summary>
        /// The PIN is labelled "ID" here, while the unique-access rows label theirs "PIN".
        /// </summary>
        [DisplayName("ID")]
        public string pin { get; set; }
        [DisplayName("Cartão Int.")]
        public string ideNumInterno { get; set; }
        [DisplayName("Categoria")]
        public string categoria { get; set; }
        [DisplayName("Empresa")]
        public string empresa { get; set; }
        [DisplayName("Area")]
        public string area { get; set; }
        [DisplayName("Equipamento Facial")]
        public string facial { get; set; }
        [DisplayName("Visitado")]
        public string visitado { get; set; }
        /// <summary>
        /// resposta is shown under the header "Evento".
        /// </summary>
        [DisplayName("Evento")]
        public string resposta { get; set; }
    }

    public class DashboardQtdAcessosColumnsToHide
    {
        public bool area { get; set; }
        public bool empresa { get; set; }
        public bool categoria { get; set; }
        public bool visitado { get; set; }
        public bool facial { get; set; }
    }
}
