/*
 * Rejects the licence upsert unless the current operator holds both include and alter permission
 * on the Manutencao function, checked asynchronously through the operators repository.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Licenciamento;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Licenca.Commands
{
    public class AdicionarOuAtualizarLicencaCommandValidator : AbstractValidator<AdicionarOuAtualizarLicencaCommand>
    {
        public AdicionarOuAtualizarLicencaCommandValidator(
            IOperadoresRepository operadoresRepository)
        {
            RuleFor(l => l)
                .MustAsync(async (licenca, _) =>
                await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Manutencao) &&
                await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Manutencao))
                .WithSeverity(Severity.Error)
                .WithMessage(LicenciamentoErrors.OperadorNaoTemPermissao(operadoresRepository.GetOperador()!));
        }
    }
}
