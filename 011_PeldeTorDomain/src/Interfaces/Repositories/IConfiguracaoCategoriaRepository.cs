using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IConfiguracaoCategoriaRepository : IBaseRepository<ConfiguracaoCategoria>
    {
    }
}
