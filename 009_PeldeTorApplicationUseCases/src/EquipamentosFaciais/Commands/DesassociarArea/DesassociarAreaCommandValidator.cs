/*
 * Validates a DesassociarAreaCommand with three asynchronous FluentValidation rules, each failing
 * at Error severity. The current operator must have change permission for facial equipment. Both
 * the area ID and the facial ID must resolve to existing records through their repositories.
 */
using FluentValidation;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DesassociarArea
{
    public class DesassociarAreaCommandValidator : AbstractValidator<DesassociarAreaCommand>
    {
        public DesassociarAreaCommandValidator(IOperadoresRepository operadoresRepository, IAreasRepository areasRepository, IEquipamentoFacialRepository equipamentoFacialRepository)
        {
            // This message is not a lambda, so it is built once when the validator is constructed,
            // using whatever GetOperador returns at that time.
            RuleFor(f => f).MustAsync(async (facial, _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(Domain.Enums.FuncoesEnum.MANTER_EQUIPAMENTO_FACIAL);
            }).WithMessage(FacialErrors.NaoPodeAlterarFaciais(operadoresRepository.GetOperador()))
                .WithSeverity(FluentValidation.Severity.Error);

            RuleFor(l => l.ID_Area).MustAsync(async (area, _) =>
            {
                return await areasRepository.GetByIdAsync(area, _) is not null;
            }).WithMessage(r => Domain.DomainErrors.Errors.Areas.AreasErrors.AreaNaoEncontrada(r.ID_Area))
            .WithSeverity(FluentValidation.Severity.Error);

            RuleFor(l => l.ID_Facial).MustAsync(async (facial, _) =>
            {
                return await equipamentoFacialRepository.GetByIdAsync(facial, _) is not null;
            }).WithMessage(r => FacialErrors.FacialNaoEncontrado(r.ID_Facial))
            .WithSeverity(FluentValidation.Severity.Error);
        }
    }
}
