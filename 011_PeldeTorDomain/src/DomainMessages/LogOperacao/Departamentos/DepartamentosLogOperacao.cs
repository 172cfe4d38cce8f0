/*
 * Composes the Portuguese audit-log sentences for department create, update, delete and read
 * actions. Each method inserts its arguments into a fixed template, holds no state, and can be
 * called in any order.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Departamentos
{
    public static class DepartamentosLogOperacao
    {
        public static string DepartamentoCriado(string descricao, int? ativo)
        {
            return $"O operador criou o Departamento {descricao} com o parâmetro ativo = {ativo}.";
        }
        /// <summary>
        /// A null ativo leaves the value after "ativo =" empty; the ID and description come first
        /// so the log names the record being changed.
        /// </summary>
        public static string DepartamentoAtualizado(int ID, string descricao, int? ativo)
        {
            return $"O operador alterou o Departamento com o ID {ID} para os seguintes valores: descrição = {descricao} ,ativo = {ativo}";
        }
        public static string DepartamentoDeletado(int ID)
        {
            return $"O operador deletou o Departamento com o ID {ID}.";
        }
        public static string GetByIDFeito(int ID, string descricao)
        {
            return $"O operador leu o Departamento {descricao}, com o ID {ID}";
        }
        public static string GetAllFeito()
        {
            return $"O operador leu todos os Departamentos do sistema";
        }
    }
}
