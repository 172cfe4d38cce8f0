/*
 * Validates an operator update with two asynchronous rules. The current operator needs change
 * permission on the Operadores function, and the new name must pass ValidarNomeAsync, which
 * receives the operator's ID alongside the name.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AtualizarOperador
{
    public class AtualizarOperadorCommandValidator : AbstractValidator<AtualizarOperadorCommand>
    {
        public AtualizarOperadorCommandValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(o => o)
                .MustAsync(async (operador, _) =>
                {
                    return
                        await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Operadores);
                })
                .WithMessage(OperadoresErrors.OperadorNaoPodeAlterarOperadores(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // A null request fails this rule without reaching the repository. Otherwise the name
            // check decides, and a failure reports the name as already used by an operator.
            RuleFor(o => o)
                .MustAsync(async (operador, _) =>
                {
                    return operador != null ?
                           await operadoresRepository
                            .ValidarNomeAsync(operador.dsc_Nome, operador.ID, _)
                            : false;
                })
                .WithMessage(o => OperadoresErrors.JaExisteUmOperadorComONomeInformado(o.dsc_Nome))
                .WithSeverity(Severity.Error);
        }
    }
}
