/*
 * Reads person data for device sync: a person by PIN, the portals that link people to devices in
 * either direction, and lists of CriarPessoaHardwareless to send, chosen by PIN and device ids or
 * for a whole device. AtualizarAmbientePessoaAsync writes a person's environment number and
 * reports the outcome as a bool.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Hardwareless.Domain.Entities;
using Hardwareless.Domain.Entities.Pessoa;

namespace Hardwareless.Domain.Interfaces;

public interface IPessoaRepository
{
    Task<Pessoa?> GetByPinAsync(string pin);
    /// <summary>
    /// Takes many PINs for one device, the reverse of GetPortaisDosEquipamentosPorPessoaAsync.
    /// </summary>
    Task<List<Portal>> GetPortaisDasPessoasPorEquipamentoAsync(List<string> pin, int idEquipamento);
    Task<CriarPessoaHardwareless?> GetPessoaParaCriarAtualizarAsync(string pin);
    Task<List<CriarPessoaHardwareless>> GetHorariosUsuarioParaEnviarHardwarelessAsync(string pin, List<int> idEquipamento);
    /// <summary>
    /// Selects by the whole device entity rather than by id.
    /// </summary>
    Task<List<CriarPessoaHardwareless>> GetUsuariosComFotoECartaoParaAtualizarHardwarelessAsync(Hardwareless.Domain.Entities.Hardwareless equipamento);
    Task<List<CriarPessoaHardwareless>> GetUsuariosComCartaoParaAtualizarHardwarelessAsync(Hardwareless.Domain.Entities.Hardwareless equipamento);
    Task<bool> AtualizarAmbientePessoaAsync(string pin, short ambNumero);
    #region Métodos no contexto dos hardwareless
    /// <summary>
    /// Retorna os portais dos equipamentos que a pessoa por pin tem acesso
    /// </summary>
    Task<List<Portal>> GetPortaisDosEquipamentosPorPessoaAsync(string pin, List<int> idEquipamento);
    #endregion
}
