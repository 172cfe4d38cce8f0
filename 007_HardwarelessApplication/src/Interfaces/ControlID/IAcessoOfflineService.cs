using Hardwareless.Domain.Entities;

namespace Hardwareless.Application.Interfaces.ControlID;

/// <summary>
/// Serviço para coleta e processamento de acessos offline do equipamento Hardwareless.
/// </summary>
public interface IAcessoOfflineService
{
    /// <summary>
    /// Sincroniza acessos offline do equipamento.
    /// </summary>
    /// <param name="equipamento">Equipamento Hardwareless</param>
    /// <returns>Quantidade de logs processados</returns>
    Task<int> SincronizarAcessosOfflineAsync(Domain.Entities.Hardwareless equipamento);
}
