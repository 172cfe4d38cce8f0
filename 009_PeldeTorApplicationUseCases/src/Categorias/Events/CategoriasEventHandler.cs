/*
 * Reacts to two category notifications. A created category is passed by id to
 * AdicionarCategoriaNovaAosAdminsAsync, and a deleted category clears the people-filter cache
 * keys.
 */
using MediatR;
using PeldeTor.Application.Use_Cases.Categorias.Events.CriarCategoria;
using PeldeTor.Application.Use_Cases.Categorias.Events.DeletarCategoria;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Categorias.Events
{
    public class CategoriasEventHandler : INotificationHandler<CriarCategoriaEvent>, INotificationHandler<DeletarCategoriaEvent>
    {
        public readonly ICategoriasRepository _categoriasRepository;
        private readonly ICacheService _cacheService;

        public CategoriasEventHandler(ICategoriasRepository categoriasRepository, ICacheService cacheService)
        {
            _categoriasRepository = categoriasRepository;
            _cacheService = cacheService;
        }

        /// <summary>
        /// Awaits the repository call and forwards the cancellation token.
        /// </summary>
        public async Task Handle(CriarCategoriaEvent notification, CancellationToken cancellationToken)
        {
            await _categoriasRepository.AdicionarCategoriaNovaAosAdminsAsync(notification.categoria.id_Categoria, cancellationToken);
        }

        /// <summary>
        /// Runs synchronously and returns a completed task. The event carries no data, so the
        /// category id plays no part in which keys are removed.
        /// </summary>
        public Task Handle(DeletarCategoriaEvent notification, CancellationToken cancellationToken)
        {
            _cacheService.RemoveFiltrarPessoasKeys();
            return Task.CompletedTask;
        }
    }
}
