/*
 * Validates CriarCategoriaCommand with FluentValidation. One rule requires that the current
 * operator may add records under FuncoesEnum.Categorias. The other requires the description to be
 * non-null and accepted by ValidarDescricaoAsync. Both failures are reported with error severity.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.CriarCategoria
{
    public class CriarCategoriaCommandValidator : AbstractValidator<CriarCategoriaCommand>
    {
        public CriarCategoriaCommandValidator(IOperadoresRepository operadoresRepository, ICategoriasRepository categoriasRepository)
        {
            // This rule targets the whole command. The message string is built once, when the
            // validator is constructed, so GetOperador() is read at that time.
            RuleFor(c => c)
                .MustAsync(async (CriarCategoriaCommand categoria, CancellationToken _) => await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Categorias))
                .WithMessage(CategoriasErrors.NaoPodeCriarCategorias(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // A null description fails at once, without calling the repository; otherwise null is
            // passed as the second argument to ValidarDescricaoAsync. The message lambda runs on
            // each failure, using that command's description.
            RuleFor(c => c.dsc_Categoria)
                .MustAsync(async (string? categoria, CancellationToken _) => categoria != null && await categoriasRepository.ValidarDescricaoAsync(categoria, null, _))
                .WithMessage(c => CategoriasErrors.DescricaoJaExiste(c.dsc_Categoria))
                .WithSeverity(Severity.Error);
        }
    }
}
