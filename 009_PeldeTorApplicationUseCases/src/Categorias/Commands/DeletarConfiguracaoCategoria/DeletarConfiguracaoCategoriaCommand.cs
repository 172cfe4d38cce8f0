/*
 * Deletes a category configuration by ID through the generic DeleteHandler, passing it the
 * configuration not-found error. After the base delete, the handler adds an operation log under
 * the Categorias function only when the result reports success; a failed result is returned
 * unchanged and nothing is logged.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.DeletarConfiguracaoCategoria
{
    public record DeletarConfiguracaoCategoriaCommand : ICommand
    {
        public DeletarConfiguracaoCategoriaCommand()
        {

        }

        public int ID { get; set; }
    }

    internal class DeletarConfiguracaoCategoriaCommandHandler
        : DeleteHandler<ConfiguracaoCategoria, DeletarConfiguracaoCategoriaCommand, IConfiguracaoCategoriaRepository>
    {
        public DeletarConfiguracaoCategoriaCommandHandler(IConfiguracaoCategoriaRepository repository)
            : base(repository, CategoriaConfiguracaoErrors.ConfiguracaoCategoriaNaoEncontrada)
        {

        }

        /// <summary>
        /// The log uses request.ID, so it names the requested id rather than data read from the
        /// deleted entity.
        /// </summary>
        public override async Task<Domain.Shared.Result> Handle(DeletarConfiguracaoCategoriaCommand request, CancellationToken cancellationToken)
        {
            var result = await base.Handle(request, cancellationToken);
            if (result.Sucesso)
                _repository.AddLogsOperacao([Domain.DomainMessages.LogOperacao.Categorias.ConfiguracaoCategoriaLogOperacao.ConfiguracaoCategoriaDeletada(request.ID)], Domain.Enums.FuncoesEnum.Categorias);
            return result;
        }
    }
}
