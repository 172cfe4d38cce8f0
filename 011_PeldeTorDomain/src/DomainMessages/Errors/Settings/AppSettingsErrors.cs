/*
 * Formats the single message refusing an operator access to the system settings, naming that
 * operator.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Settings
{
    public static class AppSettingsErrors
    {
        public static string NaoTemPermissao(string operador)
        {
            return $"O operador {operador} não tem permissão para acessar as configurações do sistema.";
        }
    }
}
