/*
 * Returns the Portuguese messages for person errors: duplicate PIN, document, phone or email, a
 * missing PIN, an invalid email, an empty result, operator permission refusals and the rule that a
 * person needs a company and a department. The methods are static, keep no state and each only
 * formats its argument into a fixed sentence.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Pessoas
{
    public static class PessoasErrors
    {
        /// <summary>
        /// PIN is dynamic, so a numeric or text PIN can be passed; string.Format writes its text at
        /// {0}, and PessoaNaoEncontrada does the same.
        /// </summary>
        public static string PINJaExiste(dynamic PIN)
        {
            return string.Format("Já existe uma pessoa com o PIN {0}.", PIN);
        }

        public static string PessoaNaoEncontrada(dynamic PIN)
        {
            return string.Format("A pessoa com o PIN {0} não foi encontrada.", PIN);
        }

        public static string DocumentoJaExiste(string documento)
        {
            return $"O documento {documento} já está associado a outra pessoa.";
        }

        public static string NaoPodeCriarPessoas(string operador)
        {
            return $"O operador {operador} não tem permissão para criar novas pessoas no sistema.";
        }

        public static string NaoPodeAlterarPessoas(string operador)
        {
            return $"O operador {operador} não tem permissão para alterar as pessoas do sistema.";
        }

        public static string NaoPodeDeletarPessoas(string operador)
        {
            return $"O operador {operador} não tem permissão para deletar as pessoas do sistema.";
        }

        public static string NaoPodeLerPessoas(string operador)
        {
            return $"O operador {operador} não tem permissão para ler as pessoas do sistema.";
        }

        public static string TelefoneJaExiste(string telefone)
        {
            return $"O telefone {telefone} já está associado a outra pessoa.";
        }

        public static string EmailJaExiste(string email)
        {
            return $"O email {email} já está associado a outra pessoa.";
        }

        /// <summary>
        /// The email text opens the sentence, followed by " não é um email valido."; this method
        /// only formats and does no checking itself.
        /// </summary>
        public static string EmailInvalido(string email)
        {
            return $"{email} não é um email valido.";
        }

        public static string NenhumaPessoaEncontrada()
        {
            return "Nenhuma pessoa encontrada.";
        }

        public static string PrecisaTerEmpresaDepartamento()
        {
            return "As pessoas precisam ter uma empresa e um departamento.";
        }
    }
}
