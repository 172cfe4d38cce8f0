/*
 * Formats the refusal shown when an operator lacks permission for the dashboard integration.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Dashboard;

public static class DashboardErrors
{
    public static string NaoTemPermissao(string operador) => $"O operador {operador} não tem permissão para acessar a integração com o Galrenix Dashboard";
}
