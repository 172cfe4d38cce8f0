using System.Text.RegularExpressions;

namespace PeldeTor.Infra.Services
{
    public class SqlQueryValidator : ISqlQueryValidator
    {
        private string _validationError = string.Empty;

        public bool ValidateSelectQuery(string query)
        {
            _validationError = string.Empty;

            if (string.IsNullOrWhiteSpace(query))
            {
                _validationError = "Query não pode estar vazia";
                return false;
            }

            // Normalizar query para verificação
            string normalizedQuery = query.Trim().ToUpper();

            // Permitir queries que iniciem com BACKUP, RESTORE, DBCC ou USE; as demais verificações
            // valem também para elas
            bool comandoDeManutencao = normalizedQuery.StartsWith("BACKUP") || 
                normalizedQuery.StartsWith("RESTORE") || 
                normalizedQuery.StartsWith("DBCC") ||
                normalizedQuery.StartsWith("USE");

            // Proibir comandos perigosos
            if (normalizedQuery.Contains("DELETE ") || 
                normalizedQuery.Contains("DROP ") ||
                normalizedQuery.Contains("TRUNCATE ") ||
                normalizedQuery.Contains("ALTER ") ||
                normalizedQuery.Contains(";DELETE") ||
                normalizedQuery.Contains(";DROP") ||
                normalizedQuery.Contains(";TRUNCATE") ||
                normalizedQuery.Contains(";ALTER") ||
                normalizedQuery.Contains("EXEC ") ||
                normalizedQuery.Contains("EXECUTE ") ||
                normalizedQuery.Contains("PRAGMA ") ||
                normalizedQuery.Contains("ATTACH ") ||
                normalizedQuery.Contains("DETACH "))
            {
                _validationError = "Queries de DELETE, DROP, ALTER, EXEC e similares não são permitidas";
                return false;
            }

            // Permitir SELECT e WITH (CTEs)
            if (!comandoDeManutencao && !normalizedQuery.StartsWith("SELECT") && !normalizedQuery.StartsWith("WITH"))
            {
                _validationError = "Query deve iniciar com SELECT ou WITH";
                return false;
            }

            // Verificar por indícios de injeção
            if (ContainsSuspiciousPatterns(query))
            {
                _validationError = "Query contém padrões suspeitos que podem indicar SQL Injection";
                return false;
            }

            return true;
        }

        public string GetValidationError()
        {
            return _validationError;
        }

        // Método para detectar padrões suspeitos que possam indicar SQL Injection
        private bool ContainsSuspiciousPatterns(string query)
        {
            // Padrões comuns de SQL Injection
            string[] suspiciousPatterns = new[]
            {
                @"('\s*(?:or|and)\s*')",  // Padrões como '' OR '' ou '' AND ''
                @"(--)",                   // Comentários SQL
                @"(;)",                    // Ponto e vírgula (pode ser usado para empilhar comandos)
                @"(/\*.*?\*/)",            // Comentários de bloco
                @"(xp_|sp_)",              // Procedimentos extendidos do SQL Server
                @"(union\s+select)"        // Técnica comum de SQL Injection para extrair dados
            };

            foreach (var pattern in suspiciousPatterns)
            {
                if (Regex.IsMatch(query, pattern, RegexOptions.IgnoreCase))
                {
                    return true;
                }
            }

            return false;
        }
    }
}
