/*
 * Validates DeletarDepartamentoCommand. Delete permission on FuncoesEnum.Departamentos is always
 * checked. A second rule runs only when ID_NovoDepartamento is supplied and requires it to name
 * another department that already exists.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Departamentos;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Departamentos.Commands.DeletarDepartamento
{
    public class DeletarDepartamentoCommandValidator : AbstractValidator<DeletarDepartamentoCommand>
    {
        public DeletarDepartamentoCommandValidator(IOperadoresRepository operadoresRepository,
            IDepartamentosRepository departamentosRepository)
        {
            RuleFor(d => d)
                .MustAsync(async (departamento, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoDeletarAsync(Domain.Enums.FuncoesEnum.Departamentos);
                })
                .WithSeverity(Severity.Error)
                .WithMessage(DepartamentosErrors.NaoPodeDeletarDepartamentos(operadoresRepository.GetOperador()));

            // When ID_NovoDepartamento is null, the nested rule is never registered for
            // evaluation, so a request without it passes on permission alone.
            When(r => r.ID_NovoDepartamento.HasValue, () =>
            {
                RuleFor(d => d)
                    .MustAsync(async (departamento, _) =>
                    {
                        // The && short-circuits, so an ID that matches the command's own ID fails
                        // without querying. For example, with ID=3: ID_NovoDepartamento=3 fails at
                        // once, and ID_NovoDepartamento=7 passes only if AnyAsync finds
                        // id_Departamento 7.
                        return departamento.ID_NovoDepartamento != departamento.ID
                            && await departamentosRepository.AnyAsync(d => d.id_Departamento == departamento.ID_NovoDepartamento, _);
                    })
                    .WithSeverity(Severity.Error)
                    .WithMessage(d => DepartamentosErrors.DepartamentoNaoEncontrado(d.ID_NovoDepartamento));
            });
        }
    }
}
