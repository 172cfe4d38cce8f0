/*
 * Upserts the licence record. The command carries a number and licence text, and it exposes a
 * notification through IPublishEvent. The handler loads the existing licence from the
 * licenciamento repository. When one exists it updates that licence in place; otherwise it inserts
 * a newly created Licenciamento. Either way the handler returns the base handler's Result, marked
 * successful with status 200.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Application.Use_Cases.Licenca.Events.AdicionarOuAtualizarLicenca;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Licenca.Commands
{
    public record AdicionarOuAtualizarLicencaCommand : ICommand, IPublishEvent
    {
        public string Numero { get; set; }
        public string Licenca { get; set; }
        public INotification? Event { get; set; }

        public AdicionarOuAtualizarLicencaCommand()
        {
            // Each command instance gets its own event, so Event is never null unless a caller
            // overwrites it. The event class carries no data.
            Event = new AdicionarOuAtualizarLicencaEvent();
        }
    }
    internal class AdicionarOuAtualizarLicencaCommandHandler : BaseHandler, ICommandHandler<AdicionarOuAtualizarLicencaCommand>
    {
        private readonly ILicenciamentoRepository _licenciamentoRepository;

        public AdicionarOuAtualizarLicencaCommandHandler(ILicenciamentoRepository licenciamentoRepository)
        {
            _licenciamentoRepository = licenciamentoRepository;
        }

        public async Task<Result> Handle(AdicionarOuAtualizarLicencaCommand request, CancellationToken cancellationToken)
        {
            // A null result from GetLicencaAsync is what selects the insert branch below.
            var licenca = await _licenciamentoRepository.GetLicencaAsync(cancellationToken);

            if(licenca != null)
            {
                // Only the entity is changed here; no save or update call on the repository
                // follows in this method.
                licenca.Update(request.Numero, request.Licenca);
            }
            else
            {
                await _licenciamentoRepository.InsertAsync(Licenciamento.Create(
                    request.Numero, request.Licenca), cancellationToken);
            }

            // Result comes from BaseHandler. Success is set unconditionally, so failures reach the
            // caller only as exceptions or validation errors.
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
