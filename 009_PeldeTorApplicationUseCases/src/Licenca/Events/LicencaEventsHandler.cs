/*
 * Handles the licence add-or-update notification. It evicts the cached "Licenciamento" entry and
 * sets the repository's verify-machine flag to true. Both calls are synchronous, so the handler
 * returns an already completed task.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Licenca.Events.AdicionarOuAtualizarLicenca;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Licenca.Events
{
    internal class LicencaEventsHandler : INotificationHandler<AdicionarOuAtualizarLicencaEvent>
    {
        private ICacheService _cacheService;
        private ILicenciamentoRepository _licenciamentoRepository;
        public LicencaEventsHandler(
            ICacheService cacheService, 
            ILicenciamentoRepository licenciamentoRepository)
        {
            _cacheService = cacheService;
            _licenciamentoRepository = licenciamentoRepository;
        }

        public Task Handle(AdicionarOuAtualizarLicencaEvent notification, CancellationToken cancellationToken)
        {
            // The key must match the one the licence is cached under; a different key would leave
            // the old cached licence in place.
            _cacheService.Remove("Licenciamento");
            // Runs after the cache eviction and always passes true; nothing here ever clears the
            // flag.
            _licenciamentoRepository.SetVerificarMaquina(true);
            return Task.CompletedTask;
        }
    }
}
