/*
 * Turns a category ID into a people count. The handler asks the pessoas repository for the total
 * in that category and wraps it in an anonymous payload on the BaseHandler Result. It then marks
 * that result successful.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Categorias.Queries.GetTotalByCategoria
{
    internal class GetTotalByCategoriaQueryHandler : BaseHandler<Object>,
     IQueryHandler<GetTotalByCategoriaQuery, Object>
    {
        private IPessoasRepository _pessoasRepository;
        public GetTotalByCategoriaQueryHandler(IPessoasRepository pessoasRepository)
        {
            _pessoasRepository = pessoasRepository;            
        }

        public async Task<Result<object>> Handle(GetTotalByCategoriaQuery request, CancellationToken cancellationToken)
        {
            var result = Result;
            
            // There is no failure branch, so any count the repository returns, including zero, is
            // reported as success with StatusCode 200.
            var total = await _pessoasRepository.GetTotalPessoasPorCategoriaAsync(request.ID, cancellationToken);
            // The payload has a single Total property. For example, a count of 5 gives Dados = {
            // Total = 5 }.
            result.Dados = new { Total = total };
            Result.Sucesso = true;
            Result.StatusCode = 200;
            return Result;
        }
    }
}
