/*
 * Produces Portuguese error messages for custom fields, from duplicate names and missing IDs to
 * permission refusals, plus list-based messages that switch between singular and plural wording.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.CamposCustomizaveis;

public static class CamposCustomizaveisErrors
{
    public static string CampoJaExiste(string campo) => $"Já existe uma Campo customizável chamado {campo}.";
    public static string CampoNaoEncontrado(dynamic id) => $"O campo customizável com o ID {id} não foi encontrado.";
    public static string NenhumCampoCadastrado() => "Nenhum campo customizável foi cadastrado no sistema.";
    public static string NaoPodeCriarCampos(string operador) => $"O operador {operador} não tem permissão para criar novos campos customizáveis no sistema.";
    public static string NaoPodeAlterarCampos(string operador) => $"O operador {operador} não tem permissão para alterar os campos customizáveis do sistema.";
    public static string NaoPodeDeletarCampos(string operador) => $"O operador {operador} não tem permissão para deletar os campos customizáveis do sistema.";
    /// <summary>
    /// Exactly one name gives the singular sentence, and any other count, zero included, joins the
    /// names with comma and space. For example, ["Nome", "Email"] gives "Os campos Nome, Email são
    /// obrigatorios."
    /// </summary>
    public static string CamposObrigatorios(List<string> campos)
    {
        if (campos.Count == 1)
            return $"O campo {campos[0]} é obrigatorio.";
        else
            return $"Os campos {string.Join(", ", campos)} são obrigatorios.";
    }
    public static string CamposNaoEncontrados(List<int> campos)
    {
        if (campos.Count == 1)
            return $"O campo com o ID {campos[0]} não foi encontrado.";
        else
            return $"Os campos com os IDs {string.Join(", ", campos)} não foram encontrados.";
    }
    /// <summary>
    /// Returns only the comma-joined names with no surrounding sentence, so ["A", "B"] becomes "A,
    /// B".
    /// </summary>
    public static string CamposTamanhoInvalido(List<string> campos) => $"{string.Join(", ", campos)}";
}
