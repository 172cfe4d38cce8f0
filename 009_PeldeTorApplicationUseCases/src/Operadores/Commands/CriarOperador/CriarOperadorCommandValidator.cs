/*
 * FluentValidation rules that a create request must pass: the current operator needs include
 * permission on Operadores, and the name must be accepted by the repository's name check.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.CriarOperador
{
    public class CriarOperadorCommandValidator : AbstractValidator<CriarOperadorCommand>
    {
        public CriarOperadorCommandValidator(IOperadoresRepository operadoresRepository)
        {
            // The rule targets the whole command, so it does not depend on any field. Its message
            // calls GetOperador once, when the validator is built, and not each time a request is
            // validated.
            RuleFor(o => o).MustAsync(async (operador,_) => {
                return await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Operadores);
            }).WithMessage(OperadoresErrors.OperadorNaoPodeCriarOperadores(operadoresRepository.GetOperador())).WithSeverity(Severity.Error);

            RuleFor(o => o.dsc_Nome).MustAsync(async (operador,_) => {
                // A null name fails straight away, without reaching the repository.
                return operador == null ? false : await operadoresRepository.ValidarNomeAsync(operador, null, _);
            }).WithMessage(o => OperadoresErrors.JaExisteUmOperadorComONomeInformado(o.dsc_Nome)).WithSeverity(Severity.Error);
        }
    }
}
