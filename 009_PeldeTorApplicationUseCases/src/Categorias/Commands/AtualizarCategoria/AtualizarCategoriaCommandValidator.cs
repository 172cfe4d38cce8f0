/*
 * Checks a category update with FluentValidation. It first checks that the current operator may
 * alter categories. It then checks that the categories repository accepts the description for this
 * ID.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarCategoria;
public class AtualizarCategoriaCommandValidator : AbstractValidator<AtualizarCategoriaCommand>
{
    public AtualizarCategoriaCommandValidator(IOperadoresRepository operadoresRepository, ICategoriasRepository categoriasRepository)
    {
        // This message is a plain string, so it is built once, when the validator is constructed,
        // with the operator GetOperador returns at that moment.
        RuleFor(c => c)
              .MustAsync(async (categoria, _) =>
              {
                  return await operadoresRepository.VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.Categorias);
                 
              })
              .WithMessage(CategoriasErrors.NaoPodeAlterarCategorias(operadoresRepository.GetOperador()));

        RuleFor(c => c)
            .MustAsync(async (categoria, _) =>
            {
                // The description, the ID and the cancellation token all go to the repository
                // check.
                return categoria != null && await categoriasRepository.ValidarDescricaoAsync(categoria.dsc_Categoria, categoria.ID, _);
            })
            .WithMessage(c => CategoriasErrors.DescricaoJaExiste(c.dsc_Categoria));
    }


}
