/*
 * Query asking for a single area, identified by its integer ID.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;

namespace PeldeTor.Application.Use_Cases.Areas.Queries
{
    public record GetAreaByIDQuery : IQuery<Area>
    {
        public int ID { get; set; }
    }
}
