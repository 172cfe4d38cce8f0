using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IVisitanteVisitadoRepository : IBaseRepository<VisitanteVisitado>
    {
    }
}
