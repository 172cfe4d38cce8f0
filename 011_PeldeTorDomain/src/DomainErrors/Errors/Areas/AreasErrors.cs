/*
 * Builds the Portuguese error texts for area operations: a duplicate description, an ID that was
 * not found, an empty area list, and the per-operator refusals to create, alter, delete or read
 * areas. Each method only inserts its argument into a fixed sentence, with no shared state, so the
 * methods can be called in any order.
 */
namespace PeldeTor.Domain.DomainErrors.Errors.Areas
{
    public static class AreasErrors
    {
        public static string DescricaoJaExiste(string descricao)
        {
            return $"Já existe uma Área com a descrição {descricao}.";
        }
        /// <summary>
        /// Because id is dynamic, the Format overload is bound at run time, and an ID of any type
        /// (numeric or text) is rendered through its own string form.
        /// </summary>
        public static string AreaNaoEncontrada(dynamic id)
        {
            return string.Format("A Área com ID {0} não foi encontrada.", id);
        }
        public static string NenhumaAreaCadastrada()
        {
            return "Nenhuma área foi cadastrada no sistema.";
        }
        public static string NaoPodeCriarAreas(string operador)
        {
            return string.Format("O operador {0} não tem permissão para criar novas áreas no sistema.", operador);
        }
        public static string NaoPodeAlterarAreas(string operador)
        {
            return string.Format("O operador {0} não tem permissão para alterar as áreas do sistema.", operador);
        }
        public static string NaoPodeDeletarAreas(string operador)
        {
            return string.Format("O operador {0} não tem permissão para deletar as áreas do sistema.", operador);
        }
        public static string NaoPodeLerAreas(string operador)
        {
            return string.Format("O operador {0} não tem permissão para ler as áreas do sistema.", operador);
        }
    }
}
