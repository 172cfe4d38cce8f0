namespace PeldeTor.Domain.Enums
{
    /// <summary>
    /// Explicit values identify each function in permission checks and operation logs, so existing
    /// numbers must not change.
    /// </summary>
    public enum FuncoesEnum
    {
        AdminFunc = 1,
        TerminalFunc = 2,
        AreaFunc = 3,
        CartaoFunc = 4,
        CategoriaFunc = 5,
        DepartamentoFunc = 6,
        EmpresaFunc = 7,
        FeriadoFunc = 8,
        OperadoresFunc = 9,
        PessoaFunc = 10,
        VisitantesFunc = 11,
        FacialFunc = 12,
        AcessoFunc = 13,
        VeiculoFunc = 14,
        RelatorioFunc = 15,
        DashboardFunc = 16,
        BloqueioFunc = 17
    }
}
