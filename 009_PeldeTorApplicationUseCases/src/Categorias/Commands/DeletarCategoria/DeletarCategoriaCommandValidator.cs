/*
 * Validates a category deletion with two rules: the current operator must hold delete permission
 * for the Categorias function, and the target category must differ from the deleted one and exist.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.DeletarCategoria
{
    public class DeletarCategoriaCommandValidator : AbstractValidator<DeletarCategoriaCommand>
    {

        public DeletarCategoriaCommandValidator(
            IOperadoresRepository operadoresRepository,
            ICategoriasRepository categoriasRepository)
        {

            // The message argument is evaluated once when the validator is constructed, so it
            // names the operator returned by GetOperador at that moment.
            RuleFor(c => c)
                .MustAsync(async (categoria, _) =>
                {
                    var podeDeletar = await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Categorias);

                    return podeDeletar;

                })
                .WithMessage(CategoriasErrors.NaoPodeDeletarCategorias(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // Because of the &&, the repository is not queried when both IDs match: moving
            // category 3 into 3 fails at once. The message is built for each failure from the
            // requested target ID.
            RuleFor(c => c)
                .MustAsync(async (categoria, _) =>
                {
                    // The target must differ from the category being deleted.
                    return categoria.ID_NovaCategoria != categoria.ID
                        && await categoriasRepository.AnyAsync(e => e.id_Categoria == categoria.ID_NovaCategoria, _);
                })
                .WithMessage(c => CategoriasErrors.CategoriaNaoEncontrada(c.ID_NovaCategoria))
                .WithSeverity(Severity.Error);
        }
    }
}
