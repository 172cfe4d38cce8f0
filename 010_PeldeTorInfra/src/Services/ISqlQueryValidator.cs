/*
 * Checks a SELECT query's text and reports the failure reason through a separate call.
 */
namespace PeldeTor.Infra.Services
{
    public interface ISqlQueryValidator
    {
        bool ValidateSelectQuery(string query);
        string GetValidationError();
    }
}
