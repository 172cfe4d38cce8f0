/*
 * Carries the fields for updating a card and turns them into a domain entity chosen by card type.
 * ToEntity sends the same ID, PIN, codes, validity and active flag to one of four card factories,
 * picked by TipoCartao. Event is the notification slot required by IPublishEvent.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Models.Cartoes;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.AtualizarCartao;

public record AtualizarCartaoCommand : ICommand<Cartao>, IPublishEvent
{
    public int ID { get; set; }
    public int TipoCartao { get; set; }
    public string PIN { get; set; }
    public string? Externo { get; set; }
    public string? Interno { get; set; }
    public string? Validade { get; set; }
    public short? Ativo { get; set; }
    public INotification Event { get; set; }

    public IBaseEntity ToEntity()
    {
        // Values 1 to 4 pick the permanent, provisional, visitor or vehicle factory; any other
        // TipoCartao, such as 0 or 5, returns null instead of throwing.
        return TipoCartao switch
        {
            1 => CartaoPermanente.Create(ID, PIN, Externo, Interno, Validade, Ativo),
            2 => CartaoProvisorio.Create(ID, PIN, Externo, Interno, Validade, Ativo),
            3 => CartaoVisitante.Create(ID, PIN, Externo, Interno, Validade, Ativo),
            4 => CartaoVeiculo.Create(ID, PIN, Externo, Interno, Validade, Ativo),
            _ => null,
        };
    }
}
