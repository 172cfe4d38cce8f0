/*
 * Declares the storage contract for Pessoa entities on top of IBaseRepository<Pessoa>. It adds
 * checks that pair a value with a PIN, paged filtering, statistics and per-group totals, bulk
 * moves between groups, and an import from facial data. Every method returns a Task, but
 * DocumentoEmUsoAsync, FiltrarPessoasAsync and the three Mudar methods take no CancellationToken.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Relatorios;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface IPessoasRepository : IBaseRepository<Pessoa>
    {
        Task<bool> DocumentoEmUsoAsync(string documento, string PIN);
        /// <summary>
        /// Every filter is nullable, while start and limit are required. The list and an int come
        /// back together in one Tuple, so callers read them from Item1 and Item2.
        /// </summary>
        Task<Tuple<List<Pessoa>, int>> FiltrarPessoasAsync(TipoFiltroEnum? tipoFiltro, int? visintates, string? filtro, int? categoria, int? empresa, int? departamento, int? area, bool? cartao, string? tipoCartao, bool? foto, int start, int limit);
        Task<List<Pessoa>> GetAllAtivosAsync(CancellationToken cancellationToken);
        Task<List<Pessoa>> GetByPINsAsync(List<string> PINs, CancellationToken cancellationToken);
        Task<bool> ValidarTelefoneAsync(string telefone, string PIN, CancellationToken cancellationToken);
        Task<bool> ValidarEmailAsync(string email, string PIN, CancellationToken cancellationToken);
        Task DeletarDadosSensiveisAsync(string PIN, CancellationToken cancellationToken);
        Task<EstatisticasPessoas> GetEstatisticasPessoasAsync(int? categoria, CancellationToken cancellationToken);
        Task<Pessoa> GetByIdNoTrackingAsync(object id, CancellationToken cancellationToken);
        Task<int> GetTotalPessoasPorEmpresaAsync(int id_Empresa, CancellationToken cancellationToken);
        Task<int> GetTotalPessoasPorCategoriaAsync(int id_Categoria, CancellationToken cancellationToken);
        Task<int> GetTotalPessoasPorDepartamentoAsync(int id_Departamento, CancellationToken cancellationToken);
        /// <summary>
        /// Unlike MudarPessoasCategoriaAsync, this method may be given a null replacement id, and
        /// so may MudarPessoasDepartamentoAsync.
        /// </summary>
        Task MudarPessoasEmpresaAsync(int id_EmpresaAtual, int? id_EmpresaNova);
        Task MudarPessoasCategoriaAsync(int id_CategoriaAtual, int id_CategoriaNova);
        Task MudarPessoasDepartamentoAsync(int id_DepartamentoAtual, int? id_DepartamentoNovo);
        /// <summary>
        /// json is dynamic, so its shape is not checked at compile time. id_Acessos and id_Area are
        /// lists while the other ids are single values, and id_Empresa, id_Departamento and
        /// id_TipoCartao may be null.
        /// </summary>
        Task ImportarPessoasFacialAsync(dynamic json, int id_Categoria, int? id_Empresa, int? id_Departamento, List<int> id_Acessos, List<int> id_Area, bool atribuirCartao, int? id_TipoCartao, int id_TipoFacial, CancellationToken cancellationToken);
    }
}
