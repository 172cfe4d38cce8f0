/*
 * Deletes an Area through the generic DeleteHandler. After a successful delete, it logs the
 * operation, sets a DeletarAreaEvent with the deleted id, and disables the facial terminals linked
 * to the area. Each terminal reported back becomes a warning on the result. The area is loaded
 * into _entity before the base delete runs, so its AreasEquipamentosFaciais links are still
 * available once the delete has finished.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Areas.Commands;
using PeldeTor.Application.Use_Cases.Areas.Events.DeletarArea;
using PeldeTor.Domain.DomainErrors.Errors.Areas;
using PeldeTor.Domain.DomainMessages.LogOperacao.Areas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Areas.Commands.DeletarArea;

internal class DeletarAreaCommandHandler : DeleteHandler<
    Area,
    DeletarAreaCommand,
    IAreasRepository>
{
    /// <summary>
    /// Used only to disable the facials linked to the deleted area.
    /// </summary>
    private IEquipamentoFacialRepository _equipamentoFacialRepository;

    public DeletarAreaCommandHandler(IAreasRepository areasRepository, IEquipamentoFacialRepository equipamentoFacialRepository) : base(areasRepository, AreasErrors.AreaNaoEncontrada)
    {
        _equipamentoFacialRepository = equipamentoFacialRepository;
    }

    public override async Task<Result> Handle(DeletarAreaCommand request, CancellationToken cancellationToken)
    {
        // The fetch must come before base.Handle, so the facial links are read before the delete
        // takes place.
        _entity = await _repository.GetByIdAsync(request.ID, cancellationToken);

        var response = await base.Handle(request, cancellationToken);

        if (response.Sucesso)
        {
            _repository.AddLogsOperacao(new List<string> { AreasLogOperacao.AreaDeletada(request.ID) }, FuncoesEnum.Areas);
            request.Event = new DeletarAreaEvent { ID = request.ID };

            // A missing entity or a null link collection skips disabling, and the delete still
            // counts as successful.
            if(_entity != null && _entity.AreasEquipamentosFaciais != null)
            {
                // The id of every linked facial goes out in a single call.
                List<string> mensagensFaciaisDesabilitados = await _equipamentoFacialRepository.DesabilitarFaciaisAsync(_entity.AreasEquipamentosFaciais.Select(a => a.id_Facial).ToList(), cancellationToken);
                // DesabilitarFaciaisAsync answers null when no terminal was linked.
                if (mensagensFaciaisDesabilitados != null)
                    AddMensagensFaciaisDesabilitados(mensagensFaciaisDesabilitados);
            }

        }

        return response;
    }

    /// <summary>
    /// Each returned string becomes one warning, for example "O facial 12 foi desabilitado." for an
    /// entry "12".
    /// </summary>
    private void AddMensagensFaciaisDesabilitados(List<string> faciais)
    {
        foreach (var facial in faciais)
        {
            AddWarning($"O facial {facial} foi desabilitado.");
        }
        // The status code is set to 200 once per call, however many warnings were added.
        Result.StatusCode = 200;
    }
}
