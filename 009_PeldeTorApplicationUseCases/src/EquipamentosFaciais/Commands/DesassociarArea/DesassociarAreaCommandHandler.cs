/*
 * Removes the link between an area and a facial equipment. Handle looks up the link by both IDs
 * and stores the single match in the inherited _entity field. It then delegates to the
 * DeleteHandler base. On success, it records an operation log entry and attaches a
 * DesassociarAreaEvent carrying the facial ID to the command.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Events.DesassociarArea;
using PeldeTor.Domain.DomainMessages.Errors.Facial;
using PeldeTor.Domain.DomainMessages.LogOperacao.Facial;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DesassociarArea
{
    internal class DesassociarAreaCommandHandler : DeleteHandler<AreaEquipamentoFacial, DesassociarAreaCommand, IAreaEquipamentoFacialRepository>
    {
        public DesassociarAreaCommandHandler(IAreaEquipamentoFacialRepository repository) : base(repository, FacialErrors.FacialNaoEncontrado)
        {
        }
        public override async Task<Result> Handle(DesassociarAreaCommand request, CancellationToken cancellationToken)
        {
            var filtro = await _repository.QueryAsync(l => l.id_Area == request.ID_Area && l.id_Facial == request.ID_Facial, cancellationToken);
            // Zero matches and duplicate links are both treated as not found. Either way the
            // handler returns 404 before the base handler runs.
            if(filtro.Count == 1)
            {
                _entity = filtro[0];
            }
            else
            {
                AddError(FacialErrors.LinkAreaEquipamentoFacialNaoencontrado(request.ID_Facial, request.ID_Area));
                Result.StatusCode = StatusCodes.Status404NotFound;
                return Result;
            }

            Result result = await base.Handle(request, cancellationToken);

            // The log and event are produced only when the base deletion succeeded; a failed
            // result is returned unchanged.
            if (result.Sucesso)
            {
                _repository.AddLogsOperacao(new List<string>{ FacialLogOperacao.DesassociadoArea(request.ID_Facial, request.ID_Area)},
                    FuncoesEnum.MANTER_EQUIPAMENTO_FACIAL);

                request.Event = new DesassociarAreaEvent
                {
                    ID_Facial = request.ID_Facial
                };
            }

            return result;
        }
    }
}
