/*
 * Allows holiday deletion only when the current operator has delete permission on
 * Feriados_Alterar. Otherwise an error-severity message naming the operator, built once at
 * construction, is returned.
 */
using FluentValidation;
using System.Threading;
using PeldeTor.Application.Use_Cases.Feriados.Commands.DeletarFeriados;
using PeldeTor.Domain.DomainMessages.Errors.Feriados;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Feriados.Commands.DeletarFeriados
{
    public class DeletarFeriadosCommandValidator : AbstractValidator<DeletarFeriadosCommand>
    {
        public DeletarFeriadosCommandValidator(IOperadoresRepository operadoresRepository)
        {
            // The whole command is checked; the IDs themselves are not validated here.
            RuleFor(o => o)
                .MustAsync(async (DeletarFeriadosCommand operador, CancellationToken _) =>
                {
                    return await operadoresRepository.VerificarPermissaoDeletarAsync(Domain.Enums.FuncoesEnum.Feriados_Alterar);
                })
            .WithSeverity(Severity.Error)
            .WithMessage(FeriadosErrors.NaoPodeDeletarferiados(operadoresRepository.GetOperador()));

        }
    }
}
