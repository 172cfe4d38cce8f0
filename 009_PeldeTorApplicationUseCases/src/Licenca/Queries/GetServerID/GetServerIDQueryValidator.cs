/*
 * Permits the server ID query only for operators with read permission on Manutencao, checked
 * asynchronously.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Licenciamento;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Licenca.Queries.GetServerID
{
    public class GetServerIDQueryValidator : AbstractValidator<GetServerIDQuery>
    {
        public GetServerIDQueryValidator(
            IOperadoresRepository operadoresRepository)
        {
            RuleFor(r => r)
                .MustAsync(async (relatorio, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Manutencao))
                .WithSeverity(Severity.Error)
                .WithMessage(rel => LicenciamentoErrors.OperadorNaoTemPermissao(operadoresRepository.GetOperador()!));
        }
    }
}
