/*
 * Allows the licence read only when the current operator has read permission on Manutencao,
 * checked asynchronously.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Licenciamento;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Licenca.Queries.GetLicenca
{
    public class GetLicencaQueryValidator : AbstractValidator<GetLicencaQuery>
    {
        public GetLicencaQueryValidator(
            IOperadoresRepository operadoresRepository)
        {
            RuleFor(r => r)
                .MustAsync(async (relatorio, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Manutencao))
                .WithSeverity(Severity.Error)
                .WithMessage(rel => LicenciamentoErrors.OperadorNaoTemPermissaoLer(operadoresRepository.GetOperador()!));
        }
    }
}
