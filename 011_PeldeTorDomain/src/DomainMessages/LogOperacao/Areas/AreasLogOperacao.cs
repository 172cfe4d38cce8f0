/*
 * Composes the Portuguese audit-log sentences for area create, update, delete and read actions.
 * The acting operator is never named in the text, only the affected area and its values, and each
 * call returns an independent string.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Areas
{
    public static class AreasLogOperacao
    {
        /// <summary>
        /// Nullable flags that are null are interpolated as empty text, so a null ativo yields
        /// "ativo = ," in the output.
        /// </summary>
        public static string AreaCriada(string descricao, int? ativo, int? duplaEntrada)
        {
            return $"O operador criou a área {descricao} com os parâmetros: ativo = {ativo}, antiDuplaEntrada = {duplaEntrada}.";
        }
        public static string AreaAtualizada(int ID, string descricao, int? ativo, int? duplaEntrada)
        {
            return $"O operador alterou a área com o ID {ID} para os seguintes valores: Descrição = {descricao} ,ativo = {ativo}, antiDuplaEntrada = {duplaEntrada}";
        }
        public static string AreaDeletada(int ID)
        {
            return $"O operador deletou a área com o ID {ID}.";
        }
        public static string GetAllFeito()
        {
            return $"O operador leu todas as áreas do sistema";
        }
        public static string GetByIDFeito(int ID, string descricao)
        {
            return $"O operador leu a área {descricao}, com o ID {ID}";
        }
    }
}
