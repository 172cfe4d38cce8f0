/*
 * Validates CriarDepartamentoCommand with two rules. The first requires include permission on
 * FuncoesEnum.Departamentos for the current operator. The second runs ValidarDescricaoAsync on the
 * description with a null ID.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.CriarDepartamentos
{
    public class CriarDepartamentoCommandValidator : AbstractValidator<CriarDepartamentoCommand>
    {
        public CriarDepartamentoCommandValidator(IOperadoresRepository operadoresRepository, 
            IDepartamentosRepository departamentosRepository)
        {
            RuleFor(d => d)
                .MustAsync(async (departamento, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoIncluirAsync(Domain.Enums.FuncoesEnum.Departamentos);
                })
                .WithSeverity(Severity.Error)
                .WithMessage(DepartamentosErrors.NaoPodeCriarDepartamentos(operadoresRepository.GetOperador()));

            // This rule targets the dsc_Departamento property, so the lambda's departamento
            // parameter is the description string. A null description fails without a repository
            // call and still yields the DescricaoJaExiste message.
            RuleFor(d => d.dsc_Departamento)
                .MustAsync(async (departamento, _) =>
                {
                    return departamento == null 
                    ? false
                    : await departamentosRepository.ValidarDescricaoAsync(departamento, null, _);
                })
                .WithSeverity(Severity.Error)
                .WithMessage(d => DepartamentosErrors.DescricaoJaExiste(d.dsc_Departamento));
        }
    }
}
