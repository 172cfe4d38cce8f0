/*
 * Composes the Portuguese audit-log sentences for operator sessions and administration: login and
 * logout, creating, altering and deleting operators, a password reset, reads, and the assignment
 * of roles or category permissions. Only the login and logout texts name the acting operator; the
 * rest describe the target. The assignment methods switch between singular and plural wording by
 * list count. All methods are stateless.
 */
namespace PeldeTor.Domain.DomainMessages.Logs.Operadores
{
    public static class OperadoresLogOperacao
    {
        public static string OperadorLogado(string operador)
        {
            return $"O operador {operador} realizou o login no sistema.";
        }
        public static string OperadorDeslogado(string operador)
        {
            return $"O operador {operador} realizou o logout no sistema.";
        }
        /// <summary>
        /// ativo is required here, but coacao is nullable and prints as empty text when null.
        /// </summary>
        public static string OperadorCriado(string operadorCriado, string descricao, short ativo, short? coacao)
        {
            return $"O operador criou um novo operador no sistema com os seguintes parâmetros: Nome = {operadorCriado}, descrição = {descricao}, ativo = {ativo}, coação = {coacao}.";
        }
        public static string OperadorAlterado(string operadorAlterado, string descricao, short ativo, short? coacao, int ID)
        {
            return $"O operador alterou o operador com o ID {ID} e nome {operadorAlterado} para os seguintes parâmetros: descrição = {descricao}, ativo = {ativo} e coação = {coacao}.";
        }
        public static string OperadorDeletado(int ID)
        {
            return $"O operador deletou o operador com o ID {ID}. ";
        }
        /// <summary>
        /// This message takes no arguments, so it records that a password was reset without naming
        /// whose.
        /// </summary>
        public static string OperadorRedefiniuSenha()
        {
            return "O operador redefiniu sua senha de acesso.";
        }
        public static string GetByIDFeito(int ID, string nome)
        {
            return $"O operador leu o operador {nome}, com o ID {ID}";
        }        
        public static string GetAllFeito()
        {
            return $"O operador leu todos os operadores do sistema";
        }
        public static string FuncoesAtribuidas(int operador, List<string> funcoes)
        {
            // A single role gives the singular sentence; zero roles fall into the plural branch
            // with an empty list, and a null list throws when Count is read. CategoriasAtribuidas
            // below uses the same rule.
            if (funcoes.Count == 1)
            {
                return $"O operador atribuiu a função {funcoes[0]} ao operador com o ID {operador}";
            }
            else
            {
                return $"O operador atribuiu as funções {string.Join(", ", funcoes)} ao operador com o ID {operador}";
            }
        }
        public static string CategoriasAtribuidas(int operador, List<string> categorias)
        {
            if (categorias.Count == 1)
            {
                return $"O operador concedeu permissão a categoria {categorias[0]} ao operador com o ID {operador}";
            }
            else
            {
                return $"O operador concedeu permissões nas categorias {string.Join(", ", categorias)} ao operador com o ID {operador}";
            }
        }
    }
}
