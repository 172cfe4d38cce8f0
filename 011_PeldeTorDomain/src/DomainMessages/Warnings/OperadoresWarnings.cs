/*
 * Builds the warning that the named operator must change the access password.
 */
namespace PeldeTor.Domain.DomainMessages.Warnings
{
    public static class OperadoresWarnings
    {
        public static string TrocarSenha(string operador)
        {
            return $"O operador {operador} precisa trocar a senha de acesso.";
        }
    }
}
