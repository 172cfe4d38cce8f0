/*
 * Builds the Portuguese error texts for access records. They cover duplicate descriptions, missing
 * or absent records, operator permission refusals for create, alter, delete and read, and start
 * and end hour checks. Each method only formats a fixed sentence and keeps no state, so callers
 * may use them in any order.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Acessos;

public static class AcessosErrors
{
    public static string DescricaoJaExiste(string descricao) => $"Já existe um acesso com a descrição {descricao}.";
    /// <summary>
    /// The id is typed dynamic, so a key of any type can be passed and is formatted by its runtime
    /// value.
    /// </summary>
    public static string AcessoNaoEncontrado(dynamic id) => $"O acesso com ID {id} não foi encontrado.";
    public static string NenhumAcessoCadastrado() => "Nenhum acesso cadastrado no sistema.";
    public static string NaoPodeCriarAcessos(string operador) => $"O operador {operador} não tem permissão para criar novos acessos no sistema.";
    public static string NaoPodeAlterarAcessos(string operador) => $"O operador {operador} não tem permissão para alterar os acessos do sistema.";
    public static string NaoPodeDeletarAcessos(string operador) => $"O operador {operador} não tem permissão para deletar os acessos do sistema.";
    public static string NaoPodeLerAcessos(string operador) => $"O operador {operador} não tem permissão para ler os acessos do sistema.";
    public static string HoraInicialInvalida() => "A hora inicial é inválida.";
    public static string HoraFinalInvalida() => "A hora final é inválida.";
    public static string HoraFinalMenorHoraInicial() => "A hora final não pode ser menor que a hora inicial.";
}
