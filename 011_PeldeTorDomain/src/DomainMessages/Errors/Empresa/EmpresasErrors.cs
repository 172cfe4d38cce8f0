/*
 * Builds the Portuguese message texts for company errors: an empty catalogue, a duplicate
 * description, a missing ID, and an operator lacking create, alter, delete or read permission.
 * Each static method only formats its argument into a fixed sentence and returns it, sharing no
 * state, so calls need no order.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Empresa
{
    public static class EmpresasErrors
    {
        public static string NenhumaEmpresaCadastrada()
        {
            return "Nenhuma empresa cadastrada no sistema.";
        }

        public static string DescricaoJaExiste(string descricao)
        {
            return $"Já existe uma empresa com a descrição {descricao}.";
        }

        /// <summary>
        /// The id is typed dynamic, so an int, a string or another value can be passed;
        /// string.Format inserts its text at {0}.
        /// </summary>
        public static string EmpresaNaoEncontrada(dynamic id)
        {
            return string.Format("A empresa com ID {0} não foi encontrada.", id);
        }

        public static string NaoPodeCriarEmpresas(string operador)
        {
            return $"O operador {operador} não tem permissão para criar novas empresas no sistema.";
        }

        public static string NaoPodeAlterarEmpresas(string operador)
        {
            return $"O operador {operador} não tem permissão para alterar as empresas do sistema.";
        }

        public static string NaoPodeDeletarEmpresas(string operador)
        {
            return $"O operador {operador} não tem permissão para deletar as empresas do sistema.";
        }

        public static string NaoPodeLerEmpresas(string operador)
        {
            return $"O operador {operador} não tem permissão para ler as empresas do sistema.";
        }
    }
}
