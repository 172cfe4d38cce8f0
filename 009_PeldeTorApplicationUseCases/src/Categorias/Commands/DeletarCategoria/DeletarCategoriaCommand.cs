/*
 * Deletes a category after reassigning its people to another category, and carries a notification
 * for publishing. The handler first moves people from ID to ID_NovaCategoria through the people
 * repository. It then loads the category with its operators into the inherited _entity and runs
 * the base delete. An operation log is recorded only when that delete succeeds.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Categorias.Events.DeletarCategoria;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.DeletarCategoria
{
    public class DeletarCategoriaCommand : ICommand, IPublishEvent
    {
        public DeletarCategoriaCommand()
        {

        }

        public int ID { get; set; }
        /// <summary>
        /// People in the deleted category are moved to this category. The validator requires that
        /// it exists and differs from the one deleted.
        /// </summary>
        public int ID_NovaCategoria { get; set; }
        /// <summary>
        /// Defaults to an empty DeletarCategoriaEvent, which CategoriasEventHandler answers by
        /// clearing the people-filter cache keys.
        /// </summary>
        public INotification Event { get; set; } = new DeletarCategoriaEvent();
    }

    internal class DeletarCategoriaCommandHandler
        : DeleteHandler<Categoria, DeletarCategoriaCommand, ICategoriasRepository>
    {
        private readonly IPessoasRepository _pessoasRepository;

        public DeletarCategoriaCommandHandler(ICategoriasRepository repository, IPessoasRepository pessoasRepository)
            : base(repository, CategoriasErrors.CategoriaNaoEncontrada)
        {
            _pessoasRepository = pessoasRepository;
        }

        public override async Task<Domain.Shared.Result> Handle(DeletarCategoriaCommand request, CancellationToken cancellationToken)
        {
            // Called before the category is loaded or deleted, and not undone in this method if
            // the delete fails.
            await _pessoasRepository.MudarPessoasCategoriaAsync(request.ID, request.ID_NovaCategoria);

            _entity = await _repository.GetCategoriaComOperadoresAsync(request.ID, cancellationToken);
            var result = await base.Handle(request, cancellationToken);
            if (result.Sucesso)
                _repository.AddLogsOperacao([Domain.DomainMessages.LogOperacao.Categorias.CategoriasLogOperacao.CategoriaDeletada(request.ID)], Domain.Enums.FuncoesEnum.Categorias);
            return result;
        }
    }
}
