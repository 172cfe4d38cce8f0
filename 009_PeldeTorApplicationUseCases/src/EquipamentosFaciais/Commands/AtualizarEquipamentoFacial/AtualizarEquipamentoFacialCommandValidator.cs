/*
 * Validates an update to a facial device. The operator needs alter permission on Facial, and the
 * device type must be accepted by the repository. The URL and the description are each checked
 * against the repository together with the request ID. When an access list is given, each access
 * ID in it must exist. Every rule reports at error severity.
 */
using FluentValidation;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarEquipamentoFacial;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarEquipamentoFacial;

public class AtualizarEquipamentoFacialCommandValidator : AbstractValidator<AtualizarEquipamentoFacialCommand>
{
    public AtualizarEquipamentoFacialCommandValidator(IOperadoresRepository operadoresRepository, IAcessosRepository acessosRepository, IEquipamentoFacialRepository equipamentoFacialRepository)
    {
        RuleFor(f => f)
            .MustAsync(async (facial, _) => 
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Facial);
            })
            .WithSeverity(FluentValidation.Severity.Error)
            .WithMessage(FacialErrors.NaoPodeAlterarFaciais(operadoresRepository.GetOperador()));

        RuleFor(f => f.equipamentoFacial.id_TipoFacial)
            .MustAsync(async (tipo, _) => 
            {
                return await equipamentoFacialRepository.ValidarTipoEquipamentpAsync(tipo, _);
            })
            .WithSeverity(FluentValidation.Severity.Error)
            .WithMessage(f => FacialErrors.TipoInvalido(f.equipamentoFacial.id_TipoFacial));

        // These two rules validate the whole request instead of a single property because each
        // repository check needs both the new value and request.ID.
        RuleFor(f => f)
            .MustAsync(async (request, _) =>
            {
                return await equipamentoFacialRepository.ValidarURLAsync(request.equipamentoFacial.dsc_URL, request.ID, _);
            })
            .WithSeverity(FluentValidation.Severity.Error)
            .WithMessage(f => FacialErrors.URLJaExiste(f.equipamentoFacial.dsc_URL));

        RuleFor(f => f)
            .MustAsync(async (request, _) =>
            {
                return await equipamentoFacialRepository.ValidarDescricaoAsync(request.equipamentoFacial.dsc_Facial, request.ID, _);
            })
            .WithSeverity(FluentValidation.Severity.Error)
            .WithMessage(f => FacialErrors.DescricaoJaExiste(f.equipamentoFacial.dsc_Facial));

        // A null acessos list skips the per-item check entirely, and an empty list passes because
        // there is nothing to test. Otherwise each ID is looked up separately, so each failing ID
        // produces its own message naming that ID.
        When(f => f.acessos != null, () =>
        {
            RuleForEach(f => f.acessos)
                .MustAsync(async (acesso, _) =>
                {
                    return await acessosRepository.AnyAsync(a => a.id_Acesso == acesso, _);
                })
                .WithSeverity(FluentValidation.Severity.Error)
                .WithMessage((f, id) => Domain.DomainMessages.Errors.Acessos.AcessosErrors.AcessoNaoEncontrado(id));
        });
    }
}
