/*
 * Eight show-column flags for an access-total file: company, area, PIN, date, category, visited,
 * observation and facial, each false until set.
 */
namespace PeldeTor.Domain.Models.Relatorios.Arquivos
{
    public class TotalAcessos
    {
        #region Propriedades
        public bool mostrarColunaEmpresa { get; set; }
        public bool mostrarColunaArea { get; set; }
        public bool mostrarColunaPin { get; set; }
        public bool mostrarColunaData { get; set; }
        public bool mostrarColunaCategoria { get; set; }
        public bool mostrarColunaVisitado { get; set; }
        public bool mostrarColunaObservacao { get; set; }
        public bool mostrarColunaFacial { get; set; }
        #endregion
    }
}
