/*
 * Answers a FiltrarCartoesQuery by passing its type, paging and active filters straight to the
 * card repository. It then copies the returned list and count into the inherited Result and marks
 * it successful with status 200.
 */
using Microsoft.Extensions.DependencyInjection;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Queries.FiltrarCartoes
{
    internal class FiltrarCartoesQueryHandler : BaseHandler<List<Cartao>>, IQueryHandler<FiltrarCartoesQuery, List<Cartao>>
    {
        private readonly ICartoesRepository _cartoesRepository;
        public FiltrarCartoesQueryHandler(ICartoesRepository cartoesRepository)
        {
            _cartoesRepository = cartoesRepository;
        }

        public async Task<Result<List<Cartao>>> Handle(FiltrarCartoesQuery request, CancellationToken cancellationToken)
        {
            // The repository returns a pair: Item1 is the list of cards and Item2 the count. There
            // is no error branch here.
            var retorno = await _cartoesRepository.FiltrarCartoesAsync(request.tipo, request.start, request.limit, request.ativo);

            // Result comes from BaseHandler; this method fills in its fields and returns that same
            // object.
            Result.Dados = retorno.Item1;
            Result.Quantidade = retorno.Item2;
            Result.Sucesso = true;
            Result.StatusCode = 200;

            return Result;
        }
    }
}
