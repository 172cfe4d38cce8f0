/*
 * Composes the Portuguese audit-log sentences for people: creation, update, deletion and a single
 * read, all identified by PIN. The create and update messages list category, company, department,
 * active flag, role and the person's documents joined with commas.
 */
namespace PeldeTor.Domain.DomainMessages.LogOperacao.Pessoas
{
    public static class PessoasLogOperacao
    {
        public static string PessoaCriada(string nome, string PIN, int categoria, int? empresa, int? departamento, short? ativo, string funcao, List<string> documentos)
        {
            // Null company, department or ativo values print as empty text, but documentos goes
            // straight into string.Join, so a null list throws ArgumentNullException and an empty
            // list prints nothing.
            return $"O operador criou a pessoa {nome} com os parâmetros: PIN = {PIN}, CategoriaID = {categoria}, EmpresaID = {empresa}, DepartamentoID = {departamento}, Ativo = {ativo}, Funcao = {funcao} e Documento(s) = {string.Join(", ", documentos)}";
        }
        public static string PessoaAtualizada(string PIN, string nome, int categoria, int? empresa,int? departamento, short? ativo, string funcao, List<string> documentos)
        {
            return $"O operador alterou a pessoa com o PIN {PIN} para os valores: Nome = {nome}, CategoriaID = {categoria}, EmpresaID = {empresa}, DepartamentoID = {departamento}, Ativo = {ativo}, Funcao = {funcao} e Documento(s) = {string.Join(", ", documentos)}";
        }
        public static string PessoaDeletada(string PIN)
        {
            return $"O operador deletou a pessoa com o PIN {PIN}.";
        }
        public static string GetByIDFeito(string PIN)
        {
            return $"O operador leu a pessoa com o PIN {PIN}.";
        }
    }
}
