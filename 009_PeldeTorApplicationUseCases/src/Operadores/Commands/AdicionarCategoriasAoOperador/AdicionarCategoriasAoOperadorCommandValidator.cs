/*
 * Validates assigning categories to an operator with three independent rules. The current operator
 * must have include permission on Manutencao. No requested category ID may be reported invalid by
 * the categories repository. The target operator ID must exist. Each rule carries its own message,
 * so more than one error can be reported for a single request.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarCategoriasAoOperador
{
    public class AdicionarCategoriasAoOperadorCommandValidator : AbstractValidator<AdicionarCategoriasAoOperadorCommand>
    {
        public AdicionarCategoriasAoOperadorCommandValidator(
            IOperadoresRepository operadoresRepository,
            ICategoriasRepository categoriasRepository)
        {
            RuleFor(c => c)
                .MustAsync(async (categorias, _) => 
                    await operadoresRepository.VerificarPermissaoIncluirAsync(Domain.Enums.FuncoesEnum.Manutencao))
                .WithSeverity(Severity.Error)
                .WithMessage(OperadoresErrors.OperadorNaoPodeAtribuirFuncoes(operadoresRepository.GetOperador()!));

            // CategoriasInvalidasAsync is given the id_Categoria of every entry, and the rule
            // passes only when it returns an empty list. For example, three categories with one
            // unknown ID give a count of 1, and the rule fails.
            RuleFor(c => c.categorias)
            .MustAsync(async (categorias, _) => (await categoriasRepository.CategoriasInvalidasAsync(
                categorias.Select(c => c.id_Categoria).ToList())).Count == 0)
            .WithSeverity(Severity.Error)
            .WithMessage((c) =>
                CategoriasErrors.CategoriasNaoExistem(
                    categoriasRepository.CategoriasInvalidasAsync(c.categorias.Select(a => a.id_Categoria).ToList()).Result));

            // AnyAsync receives the validator's cancellation token through the parameter named _.
            RuleFor(f => f.ID_Operador)
                .MustAsync(async (ID_Operador, _) => await operadoresRepository.AnyAsync(o => o.id_Operador == ID_Operador, _))
                .WithSeverity(Severity.Error)
                .WithMessage((f) => OperadoresErrors.OperadorIDNaoEncontrado(f.ID_Operador));
        }
    }
}
