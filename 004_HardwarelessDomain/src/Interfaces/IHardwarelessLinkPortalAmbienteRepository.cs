/*
 * Reads portal-to-environment links, either all of them or those of one device, and saves a
 * device's portals from a list or deletes them by device id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

public interface IHardwarelessLinkPortalAmbienteRepository
{
    Task<List<HardwarelessLinkPortalAmbiente>> GetAllAsync();
    Task<List<HardwarelessLinkPortalAmbiente>> GetByHardwarelessIdAsync(int idHardwareless);
    Task SavePortaisAsync(int idHardwareless, List<Portal> portais);
    Task DeleteByHardwarelessIdAsync(int idHardwareless);
}
