/*
 * Updates a category through the shared UpdateHandler, which receives the repository and the
 * not-found error to use. Only when that update succeeds does it also record an operation log
 * entry under the Categorias function.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarCategoria;
internal class AtualizarCategoriaCommandHandler : UpdateHandler<Categoria, AtualizarCategoriaCommand, ICategoriasRepository>
{
    public AtualizarCategoriaCommandHandler(ICategoriasRepository categoriasRepository) : 
        base(categoriasRepository, CategoriasErrors.CategoriaNaoEncontrada)
    { }

    public override async Task<Domain.Shared.Result<Categoria>> Handle(AtualizarCategoriaCommand request, CancellationToken cancellationToken)
    {
        // The base class does the lookup and the update; its Sucesso flag decides whether the log
        // is written.
        var valor = await base.Handle(request, cancellationToken);

        if (valor.Sucesso)
        {
            // The log values come from the entity in the result, not from the request.
            _repository.AddLogsOperacao(new List<string>() 
            {
                CategoriasLogOperacao.CategoriaAtualizada(valor.Dados.id_Categoria, valor.Dados.dsc_Categoria, valor.Dados.ind_Ativo, valor.Dados.ind_Visitante)
            }, Domain.Enums.FuncoesEnum.Categorias);
        }

        // The result is returned unchanged whether or not a log entry was added.
        return valor;
    }
}
