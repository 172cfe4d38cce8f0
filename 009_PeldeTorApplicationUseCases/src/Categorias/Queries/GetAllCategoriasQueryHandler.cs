/*
 * Answers GetAllCategoriasQuery by handing the lookup to the shared GetAllHandler base, which is
 * given the categorias repository and the NenhumaCategoriaCadastrada error. The override adds a
 * single step after the base call. An operation-log entry is written only when the base result
 * reports Sucesso, and failed results pass back untouched.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.LogOperacao.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries
{
    internal class GetAllCategoriasQueryHandler : GetAllHandler<Categoria, GetAllCategoriasQuery, ICategoriasRepository>
    {
        public GetAllCategoriasQueryHandler(ICategoriasRepository categoriasRepository) : 
            base(categoriasRepository, CategoriasErrors.NenhumaCategoriaCadastrada)
        {
        }

        public override async Task<Result<List<Categoria>>> Handle(GetAllCategoriasQuery request, CancellationToken cancellationToken)
        {
            var result = await base.Handle(request, cancellationToken);
			if (result.Sucesso)
			{
				// The log goes through the same repository the base used, tagged with
				// FuncoesEnum.Categorias, so it records only successful reads.
				_repository.AddLogsOperacao(new List<string> { CategoriasLogOperacao.GetAllFeito() }, FuncoesEnum.Categorias);
			}
			return result;
		}
    }
}
