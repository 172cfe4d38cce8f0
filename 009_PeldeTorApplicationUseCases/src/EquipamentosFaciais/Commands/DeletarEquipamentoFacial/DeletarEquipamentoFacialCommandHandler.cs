/*
 * Deletes a facial equipment by ID through the base delete handler, which is given a not-found
 * error. On success it queues an operation log and sets an event on the request carrying the
 * removed equipment's URL.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.DeletarEquipamentoFacial;

internal class DeletarEquipamentoFacialCommandHandler : DeleteHandler<EquipamentoFacial, DeletarEquipamentofacialCommand, IEquipamentoFacialRepository>
{
    public DeletarEquipamentoFacialCommandHandler(IEquipamentoFacialRepository repository) : base(repository, Domain.DomainMessages.Errors.Facial.FacialErrors.FacialNaoEncontrado) { }

    public override async Task<Result> Handle(DeletarEquipamentofacialCommand request, CancellationToken cancellationToken)
    {
        // The record is loaded before deletion because its URL is read afterward for the event,
        // and here the record still exists.
        _entity = await _repository.GetByIdAsync(request.ID, cancellationToken);

        Result resultado = await base.Handle(request, cancellationToken);

        if (resultado.Sucesso)
        {
            _repository.AddLogsOperacao(new() { Domain.DomainMessages.LogOperacao.Facial.FacialLogOperacao.FacialDeletado(request.ID) }, Domain.Enums.FuncoesEnum.Facial);

            // The event is set on the request, so code handling the request after this call can
            // read the URL. On failure no event is set.
            request.Event = new Events.DeletarEquipamentoFacial.DeletarEquipamentoFacialEvent()
            {
                URL = _entity.dsc_URL
            };
        }

        return resultado;
    }
}
