/*
 * Declares license loading from a stream plus a license number, which may yield null. It also
 * declares lookups of license details, the permitted equipment count and the machine id.
 */
using Hardwareless.Application.DTOs;

namespace Hardwareless.Application.Interfaces;

public interface ILicencaService
{
    Task<LicencaInfoDto?> CarregarLicencaAsync(Stream arquivo, string numeroLicenca);
    Task<LicencaDetalhesDto> ObterLicencaDetalhesAsync();
    Task<int> ObterQuantidadeEquipamentosPermitidosAsync();
    Task<MaquinaIdDto> ObterIdMaquinaAsync();
}
