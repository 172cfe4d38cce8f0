using MediatR;

using PeldeTor.Application.Use_Cases.Feriados.Events.CriarFeriados;
using PeldeTor.Application.Use_Cases.Feriados.Events.DeletarFeriados;
using PeldeTor.Domain.Interfaces.Services;


namespace PeldeTor.Application.Use_Cases.Feriados.Events
{
    /// <summary>
    /// Handler que processa o evento de remover algo do cache quando algum feriado for criado ou deletado
    /// </summary>
    internal class FeriadosEventsHandler : INotificationHandler<CriarFeriadosEvent>, INotificationHandler<DeletarFeriadosEvent>
    {
        /// <summary>
        /// The holiday list is cached under the "Feriados" key, which this handler clears.
        /// </summary>
        private readonly ICacheService _cacheService;

        /// <summary>
        /// Construtor FeriadosEventsHandler
        /// </summary>
        /// <param name="cacheService">Endereço da interface que deve ser chamada para realizar as operações de cache</param>
        public FeriadosEventsHandler(ICacheService cacheService)
        {
            _cacheService = cacheService;
        }

        /// <param name="notification">Notificação que deve chamar o evento de remover algo do cache quando algum feriado for criado</param>
        /// <param name="cancellationToken">Token usado para cancelar a operação</param>
        /// <returns>Retorna uma terefa</returns>
        public Task Handle(CriarFeriadosEvent notification, CancellationToken cancellationToken)
        {
            // Clears the cached list so the next read includes the new holiday. The key must match
            // the one used when caching.
            _cacheService.Remove("Feriados");
            // The removal is synchronous, so the handler finishes without awaiting.
            return Task.CompletedTask;
        }

        /// <param name="notification">Notificação que deve chamar o evento de remover algo do cache quando algum feriado for deletado</param>
        /// <param name="cancellationToken">Token usado para cancelar a operação</param>
        /// <returns>Retorna uma terefa</returns>
        public Task Handle(DeletarFeriadosEvent notification, CancellationToken cancellationToken)
        {
            // Same key as on create, so a deleted holiday stops being served from the cache.
            _cacheService.Remove("Feriados");
            return Task.CompletedTask;
        }
    }
}
