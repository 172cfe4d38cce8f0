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
        RelatorioOperacoes,
        // Names the report handlers use for the two log reports.
        LogAcesso = RelatorioAcessos,
        LogOperacao = RelatorioOperacoes
    }
}
