/*
 * Lets a delete request through only when the current operator has delete permission on the
 * Operadores function.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.DeletarOperador
{
    public class DeletarOperadorCommandValidator : AbstractValidator<DeletarOperadorCommand>
    {
        public DeletarOperadorCommandValidator(IOperadoresRepository operadoresRepository)
        {
            // The message is built once, when the validator is constructed, from GetOperador.
            RuleFor(o => o).MustAsync(async (operador, _) => {
                return await operadoresRepository.VerificarPermissaoDeletarAsync(FuncoesEnum.Operadores);
            }).WithMessage(OperadoresErrors.OperadorNaoPodeDeletarOperadores(operadoresRepository.GetOperador())).WithSeverity(Severity.Error);
        }
    }
}
