/*
 * Composes the Portuguese audit-log sentences for company create, update, delete and read actions,
 * including the company's observation text. Each method is a stateless template fill.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Empresas
{
    public static class EmpresasLogOperacao
    {
        /// <summary>
        /// A null observation or ativo is written as empty text, so the sentence still ends with
        /// "observação = ." when no observation is given.
        /// </summary>
        public static string EmpresaCriada(string descricao, int? ativo, string dsc_Observacao)
        {
            return $"O operador criou a empresa {descricao} com os parâmetros: ativo = {ativo}, observação = {dsc_Observacao}.";
        }
        public static string EmpresaAtualizada(int ID, string descricao, int? ativo, string dsc_Observacao)
        {
            return $"O operador alterou a empresa com o ID {ID} para os seguintes valores: descrição = {descricao} ,ativo = {ativo} e observação = {dsc_Observacao}";
        }
        public static string EmpresaDeletada(int ID)
        {
            return $"O operador deletou a empresa com o ID {ID}.";
        }
        public static string GetByIDFeito(int ID, string descricao)
        {
            return $"O operador leu a empresa {descricao}, com o ID {ID}";
        }
        public static string GetAllFeito()
        {
            return $"O operador leu todas as empresas do sistema";
        }
    }
}
