using Hardwareless.Domain.Entities;
using Hardwareless.Application.Messages.Responses;

namespace Hardwareless.Application.Interfaces.ControlID
{
    public interface IUsuarioService
    {
        /// <summary>
        /// The request is a raw string, and the result has one entry per device, including
        /// failures.
        /// </summary>
        Task<List<CriarUsuarioDetalhadoResponse>> CriarUsuarioAsync(string request);

        /// <summary>
        /// Cria todos os usuários cadastrados no equipamento descrito no Id do registro passado por parâmetro
        /// </summary>
        /// <param name="equipamentoId"> ID do equipamento registrada no banco de dados</param>
        Task<List<CriarUsuarioDetalhadoResponse>> CriarTodosUsuariosAsync(int equipamentoId);
        /// <summary>
        /// One result per device. A missing user is flagged there, not thrown.
        /// </summary>
        Task<List<DeletarUsuarioDetalhadoResponse>> DeletarUsuarioAsync(string pin);
        /// <summary>
        /// Offline devices still return an entry with Online set to false.
        /// </summary>
        Task<List<BuscarUsuarioPorPinResponse>> BuscarUsuarioPorPinAsync(string pin);
        /// <summary>
        /// Deleta todos os usuários cadastrados no dispositivo definido pelo Id da tabela
        /// </summary>
        /// <param name="equipamentoId">Id correspondente ao dispositivo no banco de dados</param>
        Task<bool> DeletarTodosUsuariosAsync(int equipamentoId);
    }
}
