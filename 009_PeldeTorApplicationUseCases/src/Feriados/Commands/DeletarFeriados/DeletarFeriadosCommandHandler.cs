/*
 * Deletes holidays by first loading every holiday whose id_Feriado is in the command's IDs into
 * the inherited _entities. DeleteMultipleHandler then handles the request. On success it logs the
 * loaded holidays under Feriados_Alterar.
 */
using MediatR;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Feriados;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Feriados.Commands.DeletarFeriados
{
    internal class DeletarFeriadosCommandHandler : DeleteMultipleHandler<Feriado, DeletarFeriadosCommand, IFeriadosRepository>
    {
        /// <summary>
        /// NenhumferiadoEncontrado is the error value handed to the base handler.
        /// </summary>
        public DeletarFeriadosCommandHandler(IFeriadosRepository repository) : base(repository, FeriadosErrors.NenhumferiadoEncontrado)
        {

        }
        public async override Task<Domain.Shared.Result> Handle(DeletarFeriadosCommand request, CancellationToken cancellationToken)
        {
            // _entities is filled before base.Handle is called, and the same list feeds the log
            // afterwards. IDs with no matching holiday add nothing to it.
            _entities = await _repository.QueryAsync(f => request.IDs.Contains(f.id_Feriado), cancellationToken);

            var resultado = await base.Handle(request, cancellationToken);

            // The log text comes from _entities, loaded before the base handler ran, rather than
            // from the result.
            if (resultado.Sucesso)
            {
                _repository.AddLogsOperacao(
                    new List<string>
                    {
                        Domain.DomainMessages.LogOperacao.Feriados
                            .FeriadosLogOperacao
                            .FeriadosDeletados(_entities),
                    },
                        Domain.Enums.FuncoesEnum.Feriados_Alterar);
            }


            return resultado;


        }
    }
}
