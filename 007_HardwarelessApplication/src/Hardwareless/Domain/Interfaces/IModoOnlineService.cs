using Hardwareless.Application.DTOs;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

/// <summary>
/// Handles access decisions while terminals run in online mode.
/// </summary>
public interface IModoOnlineService
{
    /// <summary>
    /// Valida o acesso via modo online.
    /// </summary>
    Task<object> ValidarAcesso(EventoNovoUsuarioIdenficado data, string ipOrigem);

    /// <summary>Confirma a passagem de um acesso.</summary>
    Task ConfirmarPassagem(LogAcesso acesso);

    /// <summary>Confirma o acesso pendente de um sensor pelo IP.</summary>
    bool ConfirmarPassagemSensor(string ip, out LogAcesso? acesso);
}
