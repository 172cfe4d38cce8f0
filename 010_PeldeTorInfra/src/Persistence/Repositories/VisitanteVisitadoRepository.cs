/*
 * Repository for VisitanteVisitado rows; it adds nothing of its own and takes every operation from
 * BaseRepository over the injected context.
 */
using Microsoft.EntityFrameworkCore;
using Microsoft.Extensions.Configuration;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Infra.Persistence.Repositories
{
    public class VisitanteVisitadoRepository : BaseRepository<VisitanteVisitado>, IVisitanteVisitadoRepository
    {
        public VisitanteVisitadoRepository(IPeldeTorContext context) : base(context) { }
    }
}
