/*
 * Allows deleting a category configuration only when the operator holds delete permission for the
 * Categorias function, the same check used for deleting categories. The error message is built
 * once at construction from GetOperador.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.DeletarConfiguracaoCategoria
{
    public class DeletarConfiguracaoCategoriaCommandValidator: AbstractValidator<DeletarConfiguracaoCategoriaCommand>
    {

        public DeletarConfiguracaoCategoriaCommandValidator(IOperadoresRepository operadoresRepository)
        {

            // The request itself is unused; only the permission lookup decides.
            RuleFor(c => c)
                .MustAsync(async (categoria, _) =>
                {
                    var podeDeletar = await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Categorias);

                    return podeDeletar;

                })
                .WithMessage(CategoriasErrors.NaoPodeDeletarConfiguracaoCategoria(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
