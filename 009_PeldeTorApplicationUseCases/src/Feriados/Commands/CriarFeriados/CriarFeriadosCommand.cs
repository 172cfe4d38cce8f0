/*
 * Command carrying the holidays to create. It also holds a creation event for publishing and
 * exposes the holidays as base entities.
 */
using MediatR;
using System.Collections.Generic;
using System.Linq;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Feriados.Events.CriarFeriados;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;

namespace PeldeTor.Application.Use_Cases.Feriados.Commands.CriarFeriados;
public record CriarFeriadosCommand : ICommandMultiple<List<Feriado>>, IPublishEvent
{
    public List<Feriado> feriados { get; set; }
    public INotification  Event { get; set; }

    public CriarFeriadosCommand()
    {
        // Assigned here so every instance carries its own CriarFeriadosEvent.
        Event = new CriarFeriadosEvent();
    }

    public List<IBaseEntity> ToEntities()
    {
        // Cast requires feriados to be non-null. Each holiday becomes an IBaseEntity in a new
        // list.
        return feriados.Cast<IBaseEntity>().ToList();
    }

}
