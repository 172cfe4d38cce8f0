/*
 * Holds the Portuguese messages for report requests: an operator without report permission, an end
 * date or hour earlier than the start, and malformed company, department or category ID
 * parameters. The methods are static and stateless and, apart from the operator name, return
 * constant text.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Relatorios
{
    public static class RelatoriosErrors
    {
        public static string NaoPodeVerRelatorios(string operador)
        {
            return $"O operador {operador} não tem permissão para ver os relatórios do sistema.";
        }

        public static string DataFinalNaoPodeSerMenorQueInicial()
        {
            return $"A data final não pode ser menor que a data inicial";
        }

        public static string HoraFinalNaoPodeSerMenorQueInicial()
        {
            return $"A hora final não pode ser menor que a hora inicial";
        }

        public static string EmpresasFormatoInvalido()
        {
            return "O formato do parâmetro id_Empresa é inválido.";
        }

        public static string DepartamentosFormatoInvalido()
        {
            return "O formato do parâmetro id_Departamento é inválido.";
        }

        public static string CategoriasFormatoInvalido()
        {
            return "O formato do parâmetro id_Categoria é inválido.";
        }
    }
}
