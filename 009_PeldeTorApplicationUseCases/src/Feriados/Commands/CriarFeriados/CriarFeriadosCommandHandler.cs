/*
 * Creates holidays through the generic CreateMultipleHandler. Only when that succeeds does it add
 * an operation log entry describing them under Feriados_Alterar. The base result is returned
 * unchanged in every case.
 */
using MediatR;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Feriados;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Feriados.Commands.CriarFeriados
{
    internal class CriarFeriadosCommandHandler : CreateMultipleHandler<Feriado, CriarFeriadosCommand, IFeriadosRepository>
    {
        public CriarFeriadosCommandHandler(IFeriadosRepository repository) : base(repository)
        { }

        public async override Task<Result<List<Feriado>>> Handle(CriarFeriadosCommand request, CancellationToken cancellationToken)
        {
            // The base handler does the creation. Its Dados is the holiday list passed to
            // FeriadosCriados for the log text.
            var resultado = await base.Handle(request, cancellationToken);

            // On failure no log is written, so a failed create leaves no operation log entry.
            if (resultado.Sucesso)
            {
                _repository.AddLogsOperacao(
                    new List<string>
                    {
                        FeriadosLogOperacao.FeriadosCriados(resultado.Dados),
                    },
                        Domain.Enums.FuncoesEnum.Feriados_Alterar);
            }

            return resultado;
        }
    }
}
