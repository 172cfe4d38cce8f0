/*
 * Looks up an environment by number, or by portal id together with device IP.
 */
using System.Threading.Tasks;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

public interface IAmbienteRepository
{
    Task<Ambiente?> GetByAmbNumeroAsync(int ambNumero);
    Task<Ambiente?> GetAmbienteAsync(string portalId, string ipEquipamento);
}
