/*
 * Updates an Area through the generic UpdateHandler and adds work only after a successful update.
 * It writes one operation-log line under FuncoesEnum.Areas and sets an AtualizarAreaEvent on the
 * request. A failed update returns the base result unchanged, with no log line and no event.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Areas.Commands;
using PeldeTor.Application.Use_Cases.Areas.Events.AtualizarArea;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.DomainMessages.LogOperacao.Areas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Areas.Commands.AtualizarArea;

internal class AtualizarAreaCommandHandler : UpdateHandler<
    Area,
    AtualizarAreaCommand,
    IAreasRepository>
{
    public AtualizarAreaCommandHandler(IAreasRepository areasRepository) : base(areasRepository, AreasErrors.AreaNaoEncontrada)
    {
    }

    public override async Task<Result<Area>> Handle(AtualizarAreaCommand request, CancellationToken cancellationToken)
    {
        var response = await base.Handle(request, cancellationToken);

        if (response.Sucesso)
        {
            // The logged id, description, active flag and anti-double-entry flag are read from
            // response.Dados, the entity the base handler returned, not from the request.
            _repository.AddLogsOperacao(new List<string> { AreasLogOperacao.AreaAtualizada(
                response.Dados.id_Area,
                response.Dados.dsc_Area,
                response.Dados.ind_Ativo,
                response.Dados.ind_AntiDuplaEntrada
                )
        }, FuncoesEnum.Areas);
            // The event carries only the area id.
            request.Event = new AtualizarAreaEvent { ID = response.Dados.id_Area };
        }

        return response;
    }
}
