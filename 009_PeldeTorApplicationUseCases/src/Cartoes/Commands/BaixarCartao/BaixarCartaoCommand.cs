/*
 * Request to retire one card by ID; HabilitarPermanente asks the handler to also enable the
 * permanent card with the same PIN.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Cartoes.Commands.BaixarCartao;

public record BaixarCartaoCommand : ICommand, IPublishEvent
{
    public int ID { get; set; }
    public bool HabilitarPermanente { get; set; }
    public INotification Event { get ; set; }
}
