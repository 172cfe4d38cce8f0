using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

/// <summary>
/// Device repository; lookups return null when no device matches.
/// </summary>
public interface IHardwarelessRepository
{
    Task<List<Hardwareless.Domain.Entities.Hardwareless>> GetAllAsync();
    Task<List<Hardwareless.Domain.Entities.Hardwareless>> GetAllHabilitadosAsync();
    Task<Hardwareless.Domain.Entities.Hardwareless?> GetByIdAsync(int id);
    Task<Hardwareless.Domain.Entities.Hardwareless?> GetByIpAsync(string ip);
    Task<Hardwareless.Domain.Entities.Hardwareless> AddAsync(Hardwareless.Domain.Entities.Hardwareless equipamento);
    Task<Hardwareless.Domain.Entities.Hardwareless> UpdateAsync(Hardwareless.Domain.Entities.Hardwareless equipamento);
    Task<bool> DeleteAsync(int id);
    Task<bool> ExistsAsync(int id);
    /// <summary>
    /// Detaches the entity from tracking so a later load or update of the same device does not
    /// conflict.
    /// </summary>
    Task Detach(Hardwareless.Domain.Entities.Hardwareless equipamento);
    #region Métodos auxiliares da classe PessoasServices
    /// <summary>
    /// Busca todos os hardwareless ativos que o usuário tem acesso ao ambiente
    /// </summary>
    /// <param name="pin">PIN do usuário</param>
    /// <returns>Lista de hardwareless ativos com acesso</returns>
    Task<List<Hardwareless.Domain.Entities.Hardwareless>> GetPorPinComAcessoAmbienteAsync(string pin);
    #endregion
}
