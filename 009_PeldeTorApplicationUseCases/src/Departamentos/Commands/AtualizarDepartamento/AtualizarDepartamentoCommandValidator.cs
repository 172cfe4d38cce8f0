/*
 * Validates AtualizarDepartamentoCommand with two independent async rules. The first requires
 * alter permission on FuncoesEnum.Departamentos. The second requires ValidarDescricaoAsync to
 * accept the new description. Each rule reports its own message, so both can fail together.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.AtualizarDepartamento
{
    public class AtualizarDepartamentoCommandValidator : AbstractValidator<AtualizarDepartamentoCommand>
    {
        public AtualizarDepartamentoCommandValidator(IOperadoresRepository operadoresRepository, 
            IDepartamentosRepository departamentosRepository)
        {
            // This message is a string built at construction, so it names the operator returned by
            // GetOperador() when the validator was created.
            RuleFor(d => d)
                .MustAsync(async (departamento, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.Departamentos);
                })
                .WithSeverity(Severity.Error)
                .WithMessage(DepartamentosErrors.NaoPodeAlterarDepartamentos(operadoresRepository.GetOperador()));

            // The check passes the command's ID along with the description, while the create
            // validator passes null there. A null command fails outright without calling the
            // repository, and the message lambda inserts the submitted description on each
            // failure.
            RuleFor(d => d)
                .MustAsync(async (departamento, _) =>
                {
                    return departamento == null
                    ? false
                    : await departamentosRepository.ValidarDescricaoAsync(departamento.dsc_Departamento, departamento.ID, _);
                })
                .WithSeverity(Severity.Error)
                .WithMessage(d => DepartamentosErrors.DescricaoJaExiste(d.dsc_Departamento));
        }
    }
}
