/*
 * Composes the Portuguese audit-log sentences for categories and, in a second class, for their
 * configuration. Category messages cover create, update, delete and reads, and list ativo and
 * visitante flags. Configuration messages list the linked company and department IDs plus the area
 * and access ID lists as comma-separated text. All methods are stateless and return a new string
 * per call.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Categorias
{
    public static class CategoriasLogOperacao
    {
        /// <summary>
        /// Null ativo or visitante values render as empty text after the equals sign.
        /// </summary>
        public static string CategoriaCriada(string descricao, int? ativo, int? visitante)
        {
            return $"O operador criou a categoria {descricao} com os parâmetros: ativo = {ativo}, visitante = {visitante}.";
        }
        public static string CategoriaAtualizada(int ID, string descricao, int? ativo, int? visitante)
        {
            return $"O operador alterou a categoria com o ID {ID} para os seguintes valores: Descrição = {descricao} ,ativo = {ativo}, visitante = {visitante}";
        }
        public static string CategoriaDeletada(int ID)
        {
            return $"O operador deletou a categoria com o ID {ID}.";
        }
        public static string GetByIDFeito(int ID, string descricao)
        {
            return $"O operador leu a categoria {descricao}, com o ID {ID}";
        }
        public static string GetAllFeito()
        {
            return $"O operador leu todas as categorias do sistema";
        }

    }
    /// <summary>
    /// Messages for a category's configuration, keyed by the category ID and not by a configuration
    /// ID, except for the delete message, which takes a bare ID.
    /// </summary>
    public static class ConfiguracaoCategoriaLogOperacao
    {
        public static string ConfiguracaoCategoriaCriada(int id_Categoria, int id_Empresa, int id_Departamento, List<int> areas, List<int> acessos)
        {
            // Each list is tested for null before string.Join; a null list interpolates as empty
            // text, so for example areas [3, 5] with acessos null yields "IDs áreas = 3, 5, IDs
            // acessos = .".
            return $"O operador criou a configuração de categoria para a categoria com o ID {id_Categoria} com os parâmetros: ID empresa = {id_Empresa}, ID depatamento = {id_Departamento}, IDs áreas = {(areas is not null ? string.Join(", ", areas) : null)}, IDs acessos = {(acessos is not null ? string.Join(", ", acessos) : null)}.";
        }
        public static string ConfiguracaoCategoriaAtualizada(int id_Categoria, int id_Empresa, int id_Departamento, List<int> areas, List<int> acessos)
        {
            return $"O operador alterou a configuração da categoria com o ID {id_Categoria} para os valores: ID empresa = {id_Empresa}, ID depatamento = {id_Departamento}, IDs áreas = {(areas is not null ? string.Join(", ", areas) : null)}, IDs acessos = {(acessos is not null ? string.Join(", ", acessos) : null)}.";
        }
        public static string ConfiguracaoCategoriaDeletada(int ID)
        {
            return $"O operador deletou a configuração da categoria com o ID {ID}.";
        }
    }
}
