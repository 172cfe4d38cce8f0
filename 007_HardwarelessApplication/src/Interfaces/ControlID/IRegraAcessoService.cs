/*
 * Declares creating an access rule for one user on one device from a CriarPessoaHardwareless
 * record, answering with a long.
 */
namespace Hardwareless.Application.Interfaces.ControlID;

public interface IRegraAcessoService
{
    Task<long> CriarRegraAcessoAsync(long userId, Hardwareless.Domain.Entities.Hardwareless equipamento, Hardwareless.Domain.Entities.CriarPessoaHardwareless regra);
}
