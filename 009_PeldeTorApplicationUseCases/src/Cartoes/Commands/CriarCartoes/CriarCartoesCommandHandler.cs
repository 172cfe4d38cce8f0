/*
 * Runs the inherited bulk creation first. Only on success does it log one entry with every created
 * card's dsc_Numero and put a CriarCartoesEvent carrying the requested tipo on the request. A
 * failed result is returned as is.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Cartoes.Events.CriarCartoesEvents;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.CriarCartoes;

internal class CriarCartoesCommandHandler : CreateMultipleHandler<Cartao, CriarCartoesCommand, ICartoesRepository>
{
    public CriarCartoesCommandHandler(ICartoesRepository repository) : base(repository)
    {
    }

    public override async Task<Result<List<Cartao>>> Handle(CriarCartoesCommand request, CancellationToken cancellationToken)
    {
        var resultado = await base.Handle(request, cancellationToken);
        if (resultado.Sucesso)
        {
            _repository.AddLogsOperacao(new()
            {
                Domain.DomainMessages.LogOperacao.Cartoes.CartoesLogOperacao.CartoesCriados(resultado.Dados.Select(c => c.dsc_Numero).ToList())
            }, FuncoesEnum.Cartoes, null);
            request.Event = new CriarCartoesEvent() { tipo = request.tipo };
        }
        return resultado;
    }
}
