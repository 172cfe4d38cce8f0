/*
 * Adds one access log entry and returns the stored entry.
 */
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

public interface ILogAcessoRepository
{
    Task<LogAcesso> AddAsync(LogAcesso logAcesso);
}
