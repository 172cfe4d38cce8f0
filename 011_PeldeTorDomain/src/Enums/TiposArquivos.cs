namespace PeldeTor.Domain.Enums
{
    /// <summary>
    /// Kinds of export files; positional values, so append new kinds at the end.
    /// </summary>
    public enum TiposArquivos
    {
        DashboardQtdPorArea,
        DashboardQtdAcessosUnicos,
        DashboardQtdAcessos,
        AnalyticsQtdAcessos,
        DashboardLogAceite,
        RelatorioAcessos,
        RelatorioOperacoes
    }
}
