/*
 * Declares logging into a device and checking its session, each answering with a bool. The
 * global:: prefix makes Hardwareless resolve from the root namespace.
 */
using Hardwareless.Domain.Entities;

namespace Hardwareless.Application.Interfaces;

public interface ILoginService
{
    Task<bool> LoginAsync(global::Hardwareless.Domain.Entities.Hardwareless equipamento);
    Task<bool> ChecarSessaoAsync(global::Hardwareless.Domain.Entities.Hardwareless equipamento);
}
