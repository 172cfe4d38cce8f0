/*
 * Builds Portuguese error messages for categories. They cover an empty catalogue, duplicate
 * descriptions, missing or non-visitor categories, and an already-configured category. They also
 * cover operator permission refusals for the categories themselves, for people inside a given
 * category and for category configurations. Every method only formats its arguments into a fixed
 * sentence and keeps no state.
 */
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
namespace PeldeTor.Domain.DomainMessages.Errors.Categorias;

public static class CategoriasErrors
{
    public static string NenhumaCategoriaCadastrada() => "Nenhuma categoria cadastrada no sistema.";
    public static string DescricaoJaExiste(string descricao) => $"Já existe uma Categoria com a descrição {descricao}.";
    public static string CategoriaNaoEncontrada(dynamic id) => $"A categoria com ID {id} não foi encontrada.";
    public static string CategoriaNaoEVisitante(int id) => $"A categoria com ID {id} não é de visitante.";
    public static string CategoriaNaoPodeSerVisitante() => $"A categoria não pode ser de visitante.";
    public static string NaoPodeCriarCategorias(string operador) => $"O operador {operador} não tem permissão para criar novas categorias no sistema.";
    public static string NaoPodeAlterarCategorias(string operador) => $"O operador {operador} não tem permissão para alterar as categorias do sistema.";
    public static string NaoPodeDeletarCategorias(string operador) => $"O operador {operador} não tem permissão para deletar as categorias do sistema.";
    public static string NaoPodeLerCategorias(string operador) => $"O operador {operador} não tem permissão para ler as categorias do sistema.";
    /// <summary>
    /// A single ID gives the singular sentence, and any other count, zero included, gives the
    /// plural one. For IDs 3 and 7 the result reads "As categorias com os seguintes IDs: 3, 7 não
    /// existem no sistema", with no closing period in either branch. A null list throws when Count
    /// is read.
    /// </summary>
    public static string CategoriasNaoExistem(List<int> categorias)
    {
        if (categorias.Count == 1)
            return $"A categoria com o seguinte ID: {categorias[0]} não existe no sistema";
        else
            return $"As categorias com os seguintes IDs: {string.Join(", ", categorias)} não existem no sistema";

    }
    /// <summary>
    /// Unlike the category-wide refusals above, these four messages name the category ID as well as
    /// the operator, scoping the refusal to people within that one category.
    /// </summary>
    public static string NaoPodeCriarPessoasNaCategoria(string operador, int id) => $"O operador {operador} não tem permissão para criar novas pessoas na categoria com o ID {id}.";
    public static string NaoPodeAlterarPessoasNaCategoria(string operador, int id) => $"O operador {operador} não tem permissão para alterar as pessoas da categoria com o ID {id}.";
    public static string NaoPodeDeletarPessoasNaCategoria(string operador, int id) => $"O operador {operador} não tem permissão para deletar as pessoas da categoria com o ID {id}.";
    public static string NaoPodeLerPessoasNaCategoria(string operador, int id) => $"O operador {operador} não tem permissão para ler as pessoas da categoria com o ID {id}.";
    public static string NaoPodeCriarConfiguracaoDeCategoria(string operador) => $"O operador {operador} não tem permissão para criar novas configurações de categoria no sistema.";
    public static string NaoPodeAlterarConfiguracaoDeCategoria(string operador) => $"O operador {operador} não tem permissão para alterar as configurações de categoria do sistema.";
    public static string NaoPodeDeletarConfiguracaoCategoria(string operador) => $"O operador {operador} não tem permissão para deletar as configurações de categoria do sistema.";
    public static string JaTemConfiguracao(dynamic id) => $"A categoria com ID {id} já tem uma configuração definida.";
}
