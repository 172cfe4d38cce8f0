/*
 * Deletes cards by ID by first loading the matching cards, then running the shared multi-delete
 * flow of the base handler. On success it writes an operation log and attaches a deletion event to
 * the request. IDs with no matching card are reported as a warning.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Cartoes.Events.DeletarCartoes;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.DomainMessages.LogOperacao.Cartoes;
using PeldeTor.Domain.DomainMessages.Warnings;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.DeletarCartoes
{
    internal class DeletarCartoesCommandHandler : DeleteMultipleHandler<Cartao, DeletarCartoesCommand, ICartoesRepository>
    {
        #region Construtores

        public DeletarCartoesCommandHandler(ICartoesRepository repository) : base(repository, CartoesErrors.NenhumCartaoEncontrado)
        {
        }

        #endregion

        #region Metodos

        public override async Task<Result> Handle(DeletarCartoesCommand request, CancellationToken cancellationToken)
        {
            // The base Handle works on _entities, so the cards must be loaded before it is called.
            _entities = await _repository.QueryAsync(c => request.IDs.Contains(c.id_Cartao), cancellationToken);
            var resultado = await base.Handle(request, cancellationToken);

            // The missing-ID warning is skipped when Result reports status 404.
            if (Result.StatusCode != 404)
                VerificarCartoesNaoencontrados(_entities, request.IDs);
            if (resultado.Sucesso)
            {
                _repository.AddLogsOperacao(new List<string>
                    { CartoesLogOperacao.CartoesDeletados(_entities.Select(c => c.dsc_Interno).ToList()) },
                    FuncoesEnum.Cartao);

                // The event lists each card type that was deleted only once, so its handler can
                // clear the cache for those types.
                request.Event = new DeletarCartoesEvent()
                {
                    tipos = _entities.Select(c => c.id_TipoCartao).Distinct().ToList(),
                };
            }

            return resultado;
        }

        private void VerificarCartoesNaoencontrados(IEnumerable<Cartao> cartoesDeletados,
            List<int> requestIDs)
        {
            // Except also removes duplicates, so requested IDs [1, 2, 2, 5] with found cards [1,
            // 2] give a warning for [5].
            var IDsNaoEncontrados = requestIDs.Except(cartoesDeletados.Select(c => c.id_Cartao)).ToList();
            if (IDsNaoEncontrados.Count > 0) AddWarning(CartoesWarnings.CartoesNaoEncontrados(IDsNaoEncontrados));
        }

        #endregion
    }
}
