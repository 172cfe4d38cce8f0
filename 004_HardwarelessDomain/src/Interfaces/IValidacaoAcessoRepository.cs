/*
 * Returns every validation row for a PIN, device IP and portal; list entries may be null.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Domain.Interfaces;

public interface IValidacaoAcessoRepository
{
    Task<List<DadosValidacaoAcesso?>> ObterDadosValidacaoAcessoAsync(
        string pin,
        string ipEquipamento,
        string portalId
    );
}
