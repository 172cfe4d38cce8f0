/*
 * Finds an identifier by PIN or internal number; DarBaixaAsync returns a bool result.
 */
using Hardwareless.Domain.Entities;


namespace Hardwareless.Domain.Interfaces;

public interface IIdentificadorRepository
{
    Task<Identificador?> GetByPINAsync(string pin);
    Task<Identificador?> GetByNumInternoAsync(string numInterno);

    Task<bool> DarBaixaAsync(string numInterno);
}
