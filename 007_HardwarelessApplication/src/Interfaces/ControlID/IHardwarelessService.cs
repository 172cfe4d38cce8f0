/*
 * Declares the device service, covering create, read, update and delete of stored devices. It also
 * covers detailed listings optionally filtered by empNumero, wiping every registration on one
 * device, and finding devices where a PIN has access.
 */
using Hardwareless.Application.DTOs;
using Hardwareless.Application.Messages.Responses;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Application.Interfaces.ControlID
{
    public interface IHardwarelessService
    {
        Task<List<Domain.Entities.Hardwareless>> BuscarTodosAsync();
        /// <summary>
        /// The nullable result allows for an id with no matching device.
        /// </summary>
        Task<Domain.Entities.Hardwareless?> BuscarPorIdAsync(int id);
        Task<List<HardwarelessComDetalhesDto>> ListarTodosComDetalhesAsync(string? empNumero = null);
        Task<HardwarelessComDetalhesDto?> BuscarPorIdComDetalhesAsync(int id);
        Task<Domain.Entities.Hardwareless> CriarAsync(Domain.Entities.Hardwareless equipamento);
        Task<Domain.Entities.Hardwareless> AtualizarAsync(Domain.Entities.Hardwareless equipamento);
        Task<bool> DeletarAsync(int id);
        /// <summary>
        /// Takes the database id of the device and reports the per-category counts in
        /// LimparCadastrosResponse.
        /// </summary>
        Task<LimparCadastrosResponse> LimparTodosCadastrosAsync(int equipamentoId);
        Task<List<HardwarelessAcessoPinDto>> BuscarPorPinComAcessoAmbienteAsync(string pin);
    }
}
