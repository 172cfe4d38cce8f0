/*
 * Reads, adds and updates license records; lookups may return null, while add and update return
 * the stored license.
 */
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

public interface IHardwarelessLicenciamentoRepository
{
    Task<HardwarelessLicenciamento?> GetActiveLicensaAsync();
    Task<HardwarelessLicenciamento?> GetByIdAsync(int id);
    Task<HardwarelessLicenciamento> AddAsync(HardwarelessLicenciamento licenca);
    Task<HardwarelessLicenciamento> UpdateAsync(HardwarelessLicenciamento licenca);
    Task<bool> ExistsAsync(int id);
}
