using Hardwareless.Application.Messages.Responses;
using Hardwareless.Domain.Entities;

namespace Hardwareless.Application.Interfaces
{
    public interface IHttpService
    {
        /// <summary>
        /// Creates objects on the given device and returns the parsed results.
        /// </summary>
        Task<List<T>> CriarObjetoAsync<T>(object body, Hardwareless.Domain.Entities.Hardwareless equipamento, string nomeObjeto);

        /// <summary>
        /// A null equipamentoId leaves device selection to the implementation.
        /// </summary>
        Task<List<T>> BuscarObjetoAsync<T>(object body, int? equipamentoId = null);

        Task<List<GenericResponse>> AlterarObjetoAsync(object body, Hardwareless.Domain.Entities.Hardwareless equipamento);

        Task<List<GenericResponse>> DeletarObjetoAsync(object body, Hardwareless.Domain.Entities.Hardwareless equipamento);

        Task<GenericResponse> EnviarFotoUsuarioAsync(long userId, byte[] imageBytes, Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// Verifica a qualidade da foto antes de enviar ao equipamento.
        /// Retorna null se qualidade OK, ou mensagem de erro descritiva se falhou.
        /// </summary>
        Task<string?> VerificarQualidadeFotoUsuarioAsync(long userId, byte[] imageBytes, Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// The card is sent as a long, so leading zeros and any non-digit characters are lost.
        /// </summary>
        Task<List<GenericResponse>> EnviarCartaoUsuarioAsync(long userId, long cartao, Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// The QR value is passed as a long, the same as the card number.
        /// </summary>
        Task<List<GenericResponse>> EnviarQrCodeUsuarioAsync(long userId, long cartao, Hardwareless.Domain.Entities.Hardwareless equipamento);

        Task<List<GenericResponse>> AtualizarDataHoraAsync(Hardwareless.Domain.Entities.Hardwareless equipamento);

        Task<List<GenericResponse>> AtualizarLogo(Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// Configura o equipamento em modo de controle externo (ONLINE).
        /// </summary>
        Task AtivarModoOnline(Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// Restaura o equipamento para modo autônomo.
        /// </summary>
        Task DesativarModoOnline(Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// Configura o equipamento para o modo online.
        /// </summary>
        Task ConfigurarModoOnline(Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// Sets relay use for a SecBox and depends on the device's SecBox flag.
        /// </summary>
        Task ConfigurarReleSecBox(Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// ativar false switches the internal relay off.
        /// </summary>
        Task ConfigurarReleInterno(Hardwareless.Domain.Entities.Hardwareless equipamento, bool ativar);

        Task ConfigurarMonitor(Hardwareless.Domain.Entities.Hardwareless equipamento);

        /// <summary>
        /// Remove as fotos cadastradas na controladora.
        /// </summary>
        Task DeletarFotosAsync(Hardwareless.Domain.Entities.Hardwareless equipamento);
    }
}
