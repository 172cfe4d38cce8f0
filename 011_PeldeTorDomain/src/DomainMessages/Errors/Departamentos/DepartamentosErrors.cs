/*
 * Provides Portuguese error messages for departments: an empty catalogue, a duplicate description,
 * a missing department, and operator permission refusals for create, alter, delete and read. Each
 * method is stateless and returns its sentence directly.
 */
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
namespace PeldeTor.Domain.DomainMessages.Errors.Departamentos;

public static class DepartamentosErrors
{
    public static string NenhumDepartamentoCadastrado() => "Nenhum Departamento cadastrado no sistema.";
    public static string DescricaoJaExiste(string descricao) => $"Já existe um Departamento com a descrição {descricao}.";
    /// <summary>
    /// The id parameter is dynamic, so a key of any type can be passed and is formatted through its
    /// runtime value.
    /// </summary>
    public static string DepartamentoNaoEncontrado(dynamic id) => $"A departamento com ID {id} não foi encontrado.";
    public static string NaoPodeCriarDepartamentos(string operador) => $"O operador {operador} não tem permissão para criar novos Departamentos no sistema.";
    public static string NaoPodeAlterarDepartamentos(string operador) => $"O operador {operador} não tem permissão para alterar os Departamentos do sistema.";
    public static string NaoPodeDeletarDepartamentos(string operador) => $"O operador {operador} não tem permissão para deletar os Departamentos do sistema.";
    public static string NaoPodeLerDepartamentos(string operador) => $"O operador {operador} não tem permissão para ler os Departamentos do sistema.";
}
