/*
 * Query record for the whole list of facial equipment. It carries no filter fields.
 */
using MediatR;
using System.Collections.Generic;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetAllEquipamentosFaciais;

public record GetAllEquipamentosFaciaisQuery : IQuery<List<EquipamentoFacial>>
{
    
}
