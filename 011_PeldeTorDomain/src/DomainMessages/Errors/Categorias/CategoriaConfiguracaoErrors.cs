/*
 * Holds the not-found and none-registered messages for category configurations; the static import
 * lets CategoriasErrors members be named unqualified here.
 */
using static PeldeTor.Domain.DomainMessages.Errors.Categorias.CategoriasErrors;

namespace PeldeTor.Domain.DomainMessages.Errors.Categorias;

public static class CategoriaConfiguracaoErrors
{
    public static string ConfiguracaoCategoriaNaoEncontrada(dynamic id) => $"A configuracao de categoria com o ID {id} não foi encontrada.";
    public static string NenhumaConfiguracaoCategoriaCadastrada() => "Nenhuma configuracão de categoria cadastrada no sistema.";

}
