/*
 * Declares the single call that sends an EventoTConnect out, completing with no result value.
 */
using Hardwareless.Application.DTOs;

namespace Hardwareless.Application.Interfaces;

public interface IEventoTConnectHttpService
{
    Task EnviarEventoAsync(EventoTConnect evento);
}
