/*
 * Allows holiday creation only when the current operator has include permission on
 * Feriados_Alterar. Otherwise an error-severity message naming the operator is reported.
 */
using FluentValidation;
using System.Threading;
using PeldeTor.Application.Use_Cases.Feriados.Commands.CriarFeriados;
using PeldeTor.Domain;
using PeldeTor.Domain.DomainMessages.Errors.Feriados;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Feriados.Commands.CriarFeriados
{
    public class CriarFeriadosCommandValidator : AbstractValidator<CriarFeriadosCommand>
    {
        /// <summary>
        /// The error text is built in this constructor, so GetOperador runs once per validator
        /// instance.
        /// </summary>
        public CriarFeriadosCommandValidator(IOperadoresRepository operadoresRepository)
        {
            // The rule covers the whole command; no field of the holidays themselves is validated
            // here.
            RuleFor(o => o)
                .MustAsync(async (CriarFeriadosCommand operador, CancellationToken _) =>
                {
                    return await operadoresRepository.VerificarPermissaoIncluirAsync(Domain.Enums.FuncoesEnum.Feriados_Alterar);
                })
            .WithSeverity(Severity.Error)
            .WithMessage(FeriadosErrors.NaoPodeCriarferiados(operadoresRepository.GetOperador()));

        }
    }
}
