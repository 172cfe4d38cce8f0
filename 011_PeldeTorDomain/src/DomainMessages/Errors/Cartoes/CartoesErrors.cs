/*
 * Supplies Portuguese error texts for cards. They cover operator permission refusals, card type
 * and category checks, ten-digit limits for the start and end of a card range, and overlapping
 * ranges. They also cover cards in use or missing, and enabling a card without an associated
 * person.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Cartoes;

public static class CartoesErrors
{
    public static string NaoPodeCriarCartoes(string operador) => $"O operador {operador} não tem permissão para criar novos cartões no sistema.";
    public static string NaoPodeAtualizarCartoes(string operador) => $"O operador {operador} não tem permissão para atualizar os cartões no sistema.";
    public static string NaoPodeDeletarCartoes(string operador) => $"O operador {operador} não tem permissão para deletar os cartões do sistema.";
    public static string NaoPodeLerCartoes(string operador) => $"O operador {operador} não tem permissão para ler os cartões do sistema.";
    public static string NenhumCartaoCadastrado() => $"Nenhuma cartão foi cadastrado no sistema.";
    public static string TipoCartaoInvalido(int tipo) => $"O tipo de cartão {tipo} não existe no sistema.";
    public static string TamanhoCartaoInicialInvalido() => $"O cartão inicial precisa ter 10 digitos.";
    public static string TamanhoCartaoFinalInvalido() => $"O cartão Final não pode ter mais de 10 digitos.";
    public static string JaExistemCartoesNoRangeEspecificado() => $"Já existem cartões no range especificado.";
    public static string NenhumCartaoEncontrado() => "Nenhum cartão encontrado.";
    public static string CartaoEmUso(int id) => $"O cartão com o ID {id} já está em uso.";
    /// <summary>
    /// Overload resolution picks this version for int arguments, and other static types fall to the
    /// dynamic overload below. A dynamic argument is resolved at runtime by its actual type, and
    /// both overloads produce identical text.
    /// </summary>
    public static string NaoEncontrado(int id) => $"O cartão com o ID {id} não foi encontrado.";

    public static string NaoEncontrado(dynamic id) => $"O cartão com o ID {id} não foi encontrado.";
    public static string TiposInvalidos() => "Tipos de cartão inválido";
    public static string AtivarSemPIN() => "Não é possivel habilitar um cartão sem uma pessoa associada.";

    public static string CategoriaInvalida() => "Não é possivel associar o tipo de cartão escolhido a categoria escolhida.";
}
