/*
 * Creates a category through the generic CreateHandler. On success it stores a CriarCategoriaEvent
 * holding the created entity on the request. It then records one operation log under
 * FuncoesEnum.Categorias. A failed result is returned as-is, with no event or log.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Categorias.Events.CriarCategoria;
using PeldeTor.Domain.DomainMessages.LogOperacao.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.CriarCategoria
{
    internal class CriarCategoriaCommandHandler : CreateHandler<Categoria, CriarCategoriaCommand, ICategoriasRepository>
    {
        public CriarCategoriaCommandHandler(ICategoriasRepository categoriasRepository) : base(categoriasRepository)
        {
        }

        public async override Task<Result<Categoria>> Handle(CriarCategoriaCommand request, CancellationToken cancellationToken)
        {
            var resultado = await base.Handle(request, cancellationToken);
            if (resultado.Sucesso)
            {
                // The event is stored on the request rather than published here. A failed create
                // leaves request.Event unset.
                request.Event = new CriarCategoriaEvent { categoria = resultado.Dados };

                // The log reads the saved entity, not the request. The flags are passed as active
                // then visitor, the reverse of the order Categoria.Create takes them.
                _repository.AddLogsOperacao(new List<string> { CategoriasLogOperacao.CategoriaCriada(resultado.Dados.dsc_Categoria, resultado.Dados.ind_Ativo, resultado.Dados.ind_Visitante) }, FuncoesEnum.Categorias);
            }

            return resultado;
        }
    }
}
