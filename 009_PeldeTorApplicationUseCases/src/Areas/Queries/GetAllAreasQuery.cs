/*
 * Parameterless query that asks for the full list of areas.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Areas.Queries
{
    public record GetAllAreasQuery : IQuery<List<Area>>
    {
    }
}
