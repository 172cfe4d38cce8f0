/*
 * Builds the Portuguese error texts for operator handling: missing or unknown operators, a
 * disabled account, password problems, a missing login, a duplicate name, and one refusal message
 * for each kind of action an operator may be denied. Every method is a stateless formatter that
 * returns a new string. The permission methods all take the operator name and place it in the same
 * sentence pattern, so callers can pick the message that matches the action they refused. Nothing
 * here checks permissions or passwords.
 */
namespace PeldeTor.Domain.DomainErrors.Errors.Operadores
{
    public static class OperadoresErrors
    {
        public static string NenhumOperadorCadastrado()
        {
            return ("Nenhum operador cadastrado no sistema.");
        }
        /// <summary>
        /// Both lookups take a dynamic value, so a name or a numeric ID is accepted and formatted
        /// through its runtime string form.
        /// </summary>
        public static string OperadorNaoEncontrado(dynamic operador)
        {
            return string.Format("O operador {0} não foi encontrado no sistema.", operador);
        }
        public static string OperadorIDNaoEncontrado(dynamic id)
        {
            return string.Format("O operador com o ID {0} não foi encontrado no sistema.", id);
        }
        public static string OperadorNaoHabilitado(string operador)
        {
            return string.Format("O operador {0} não esta habilitado.", operador);
        }
        /// <summary>
        /// string.Format with no arguments returns the text unchanged because it holds no
        /// placeholders or braces; the same holds for the other argument-free messages in this
        /// class.
        /// </summary>
        public static string OperadorSenhaIncorreta()
        {
            return string.Format("Senha incorreta.");
        }
        public static string OperadorSenhasNaoSaoIguais()
        {
            return string.Format("As senhas não são iguais.");
        }
        /// <summary>
        /// This method only returns the wording of the password rule (upper case, lower case,
        /// digits, special characters, at least six characters); it does not enforce it.
        /// </summary>
        public static string OperadorSenhaNaoAtendeOsRequisitosMinimos()
        {
            return string.Format("A senha deve conter letras maiúsculas, minúsculas, números, caracteres especiais e pelo menos 6 digitos.");
        }
        public static string OperadorNaoLogado()
        {
            return string.Format("Nenhum operador Logado no sistema.");
        }
        public static string JaExisteUmOperadorComONomeInformado(string operador)
        {
            return string.Format("Já existe um operador com o nome {0}.", operador);
        }
        /// <summary>
        /// The methods from here down share one shape, operator name in slot {0} followed by the
        /// denied action, and differ only in the action named.
        /// </summary>
        public static string OperadorNaoPodeCriarOperadores(string operador)
        {
            return string.Format("O operador {0} não tem permissão para criar novos operadores no sistema.", operador);
        }
        public static string OperadorNaoPodeAlterarOperadores(string operador)
        {
            return string.Format("O operador {0} não tem permissão para alterar os operadores do sistema.", operador);
        }
        public static string OperadorNaoPodeDeletarOperadores(string operador)
        {
            return string.Format("O operador {0} não tem permissão para deletar os operadores do sistema.", operador);
        }
        public static string OperadorNaoPodeLerOperadores(string operador)
        {
            return string.Format("O operador {0} não tem permissão para ler os operadores do sistema.", operador);
        }
        public static string OperadorNaoPodeAtribuirFuncoes(string operador)
        {
            return string.Format("O operador {0} não tem permissão para atribuir funções aos outros operadores do sistema.", operador);
        }
        public static string OperadorNaoPodeEnviarPessoasfacial(string operador)
        {
            return string.Format("O operador {0} não tem permissão para enviar pessoas para os equipamentos faciais do sistema.", operador);
        }
        /// <summary>
        /// These five refer to raw database actions (Insert, Select, Delete, Update, a query)
        /// rather than to domain entities.
        /// </summary>
        public static string OperadorNaoPodeExecutarInsert(string operador)
        {
            return string.Format("O operador {0} não tem permissão para fazer Insert.", operador);
        }
        public static string OperadorNaoPodeExecutarSelect(string operador)
        {
            return string.Format("O operador {0} não tem permissão para fazer Select.", operador);
        }
        public static string OperadorNaoPodeExecutarDelete(string operador)
        {
            return string.Format("O operador {0} não tem permissão para fazer Delete.", operador);
        }
        public static string OperadorNaoPodeExecutarUpdate(string operador)
        {
            return string.Format("O operador {0} não tem permissão para fazer Update.", operador);
        }
        public static string OperadorNaoPodeExecutarQuery(string operador)
        {
            return string.Format("O operador {0} não tem permissão para executar a query.", operador);
        }
        /// <summary>
        /// The name reads differently from the others, but the text still follows the same "no
        /// permission" pattern for viewing online operators.
        /// </summary>
        public static string OperadorNaoConsultarOperadoresOnline(string operador)
        {
            return string.Format("O operador {0} não tem permissão para consultar os operadores online.", operador);
        }
    }
}
