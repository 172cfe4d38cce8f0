/*
 * Links a facial device to an area. The command turns its two IDs into an AreaEquipamentoFacial
 * entity, and the handler delegates creation to CreateHandler with the area-facial repository. On
 * success the handler records an operation log under the Facial function, sets status 204 and
 * attaches an AssociarAreaEvent carrying the facial ID to the command. The validator requires
 * alter permission on Facial and that both the area and the facial exist. It also requires that
 * the facial is not yet linked to any area.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events.AssociarArea;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.LogOperacao.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AssociarArea;

public record AssociarAreaCommand : ICommand<AreaEquipamentoFacial>, IPublishEvent
{
    public int ID_Area { get; set; }
    public int ID_Facial { get; set; }
    public INotification? Event { get; set; }

    public Domain.Interfaces.Domain.IBaseEntity ToEntity()
    {
        return AreaEquipamentoFacial.Create(ID_Area, ID_Facial);
    }
}

internal class AssociarAreaCommandHandler : CreateHandler<AreaEquipamentoFacial, AssociarAreaCommand, IAreaEquipamentoFacialRepository>
{
    public AssociarAreaCommandHandler(IAreaEquipamentoFacialRepository areaEquipamentoFacialRepository) : base(areaEquipamentoFacialRepository)
    { }

    public override async Task<Domain.Shared.Result<AreaEquipamentoFacial>> Handle(AssociarAreaCommand request, CancellationToken cancellationToken)
    {
        // Creation and its outcome come from the base handler. The extra steps below run only if
        // it reports success, so a failed insert writes no log and attaches no event.
        var resultado = await base.Handle(request, cancellationToken);
        if(resultado.Sucesso)
        {
            _repository.AddLogsOperacao(new() { FacialLogOperacao.AssociadoArea(request.ID_Facial, request.ID_Area) }, FuncoesEnum.Facial);
            Result.StatusCode = 204;
            // Event stays null unless the association succeeded, and it carries only the facial
            // ID, not the area.
            request.Event = new AssociarAreaEvent { ID_Facial = request.ID_Facial };
        }
        return resultado;
    }
}

public class AssociarAreaCommandValidator : FluentValidation.AbstractValidator<AssociarAreaCommand>
{
    public AssociarAreaCommandValidator
        (IOperadoresRepository operadoresRepository,
        IAreasRepository areasRepository,
        IEquipamentoFacialRepository equipamentoFacialRepository,
        IAreaEquipamentoFacialRepository areaEquipamentoFacialRepository)
    {
        RuleFor(f => f)
           .MustAsync(async (facial, _) =>
           {
               return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Facial);
           })
           .WithSeverity(FluentValidation.Severity.Error)
           .WithMessage(Domain.DomainMessages.Errors.Facial.FacialErrors.NaoPodeAlterarFaciais(operadoresRepository.GetOperador()));

        RuleFor(l => l.ID_Area)
           .MustAsync(async (area, _) =>
           {
               return await areasRepository.GetByIdAsync(area, _) is not null;
           })
           .WithSeverity(FluentValidation.Severity.Error)
           .WithMessage(r => Domain.DomainErrors.Errors.Areas.AreasErrors.AreaNaoEncontrada(r.ID_Area));

        RuleFor(l => l.ID_Facial)
          .MustAsync(async (facial, _) =>
          {
              return await equipamentoFacialRepository.GetByIdAsync(facial, _) is not null;
          })
          .WithSeverity(FluentValidation.Severity.Error)
          .WithMessage(r => Domain.DomainMessages.Errors.Facial.FacialErrors.FacialNaoEncontrado(r.ID_Facial));

        // Any existing link for this facial fails the rule, even one to the same area, so a facial
        // belongs to at most one area. For example, if facial 5 is already in area 2, a request
        // for area 3 or for area 2 with facial 5 gets a count of 1 and fails.
        RuleFor(l => l.ID_Facial)
          .MustAsync(async (facial, _) =>
          {
              return (await areaEquipamentoFacialRepository.QueryAsync(l => l.id_Facial == facial, _)).Count == 0;
          })
          .WithSeverity(FluentValidation.Severity.Error)
          .WithMessage(r => Domain.DomainMessages.Errors.Facial.FacialErrors.EquipamentoFacialAssociadoOutraArea(r.ID_Facial));
    }
}
