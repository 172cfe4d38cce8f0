/*
 * Facial-device repository that validates description, URL and type. It records pending work for a
 * device, finds devices by ids, by IP or by active state, and updates online status, person counts
 * and disabled state.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IEquipamentoFacialRepository : IBaseRepository<EquipamentoFacial>
    {
        Task<bool> ValidarDescricaoAsync(string descricao, int? id_facial, CancellationToken cancellationToken);
        Task<bool> ValidarURLAsync(string url, int? id_facial, CancellationToken cancellationToken);
        Task<bool> ValidarTipoEquipamentpAsync(int tipo, CancellationToken cancellationToken);
        /// <summary>
        /// Takes one device, the people and a TipoOperacaoFacialEnum; aliases such as Excluir pass
        /// the same value as Delete.
        /// </summary>
        Task GravarPendenciasFacial(EquipamentoFacial equipamento, List<Pessoa> pessoas, TipoOperacaoFacialEnum operacao, CancellationToken cancellationToken);
        Task<List<EquipamentoFacial>> GetAllAtivosAsync(CancellationToken cancellationToken);
        Task<List<EquipamentoFacial>> GetByIDsAsync(List<int> IDs, CancellationToken cancellationToken);
        /// <summary>
        /// The area id is nullable and GetByIPAsync's device is nullable, so callers must handle a
        /// missing match.
        /// </summary>
        Task<int?> GetAreaAssociadaAsync(string ipEquipamento, CancellationToken cancellationToken);
        Task<EquipamentoFacial?> GetByIPAsync(string IP, CancellationToken cancellationToken);
        /// <summary>
        /// EquipamentoStatus and EquipamentoQuantidadePessoas are synchronous and name the device
        /// by a string, not an id.
        /// </summary>
        void EquipamentoStatus(string equipamento, bool status);
        void EquipamentoQuantidadePessoas(string equipamento, long quantidade);
        /// <summary>
        /// Date and time arrive as a string, with online and reset as separate flags.
        /// </summary>
        Task<EquipamentoFacial> AtualizarOnlineOfflineDataHoraAsync(int id_facial, string dataHora, bool online, bool reset, CancellationToken cancellationToken);
        Task<int> TotalEquipamentosPorTipoAsync(int id_TipoFacial, CancellationToken cancellationToken);
        /// <summary>
        /// Both return string lists: one from a list of ids, one from a single id.
        /// </summary>
        Task<List<string>> DesabilitarFaciaisAsync(List<int> ids, CancellationToken cancellationToken);
        Task<List<string>> VerificarFaciaisAssociadosAoAcessoAsync(int id, CancellationToken cancellationToken);
    }
}
