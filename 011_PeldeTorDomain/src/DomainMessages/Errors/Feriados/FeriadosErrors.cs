/*
 * Supplies the Portuguese messages for holiday operations: an operator refused the right to
 * create, delete or read holidays, and the cases where none is found or none is registered. The
 * methods are static and independent, each interpolating at most the operator name into a fixed
 * sentence.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Feriados
{
    public static class FeriadosErrors
    {
        public static string NaoPodeCriarferiados(string operador)
        {
            return $"O operador {operador} não pode criar novos feriados no sistema.";
        }

        public static string NaoPodeDeletarferiados(string operador)
        {
            return $"O operador {operador} não pode deletar os feriados do sistema.";
        }

        public static string NaoPodeLerferiados(string operador)
        {
            return $"O operador {operador} não pode ler os feriados do sistema.";
        }

        public static string NenhumferiadoEncontrado()
        {
            return "Nenhum feriado encontrado.";
        }

        public static string NenhumferiadoCadastrado()
        {
            return "Nenhum feriado cadastrado no sistema.";
        }
    }
}
