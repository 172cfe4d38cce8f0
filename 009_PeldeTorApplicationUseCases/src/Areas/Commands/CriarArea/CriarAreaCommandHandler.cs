/*
 * Creates an Area through the generic CreateHandler. When that succeeds, it writes one
 * operation-log entry under FuncoesEnum.Areas with the new area's description, active flag and
 * anti-double-entry flag.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Areas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Areas.Commands.CriarArea;

internal class CriarAreaCommandHandler : CreateHandler<
    Area,
    CriarAreaCommand,
    IAreasRepository>
{
    public CriarAreaCommandHandler(IAreasRepository areasRepository) : base(areasRepository)
    {
    }

    public override async Task<Result<Area>> Handle(CriarAreaCommand request, CancellationToken cancellationToken)
    {
        var response = await base.Handle(request, cancellationToken);

        if (response.Sucesso)
        {
            // Unlike the update and delete handlers, no id is logged and no event is set on the
            // request.
            _repository.AddLogsOperacao(new List<string> { AreasLogOperacao.AreaCriada(
                response.Dados.dsc_Area,
                response.Dados.ind_Ativo,
                response.Dados.ind_AntiDuplaEntrada
                )
        }, FuncoesEnum.Areas);
        }

        return response;
    }
}
