using PeldeTor.Domain.Entities;

namespace PeldeTor.Domain.Interfaces.Repositories
{
    public interface ILicenciamentoRepository : IBaseRepository<Licenciamento>
    {
        /// <summary>
        /// Loads the stored license.
        /// </summary>
        Task<Licenciamento> GetLicencaAsync(CancellationToken cancellationToken);
        bool LicencaValida();
        /// <summary>
        /// Checks the license against this server as well as its validity.
        /// </summary>
        bool LicencaValidaNesseServidor();
        bool LicencaExpirada();
        Task<string> GetMaximoUsuariosSimultaneosAsync(CancellationToken cancellationToken);
        bool VerificarMaquina();
        /// <summary>
        /// Turns the machine check on or off.
        /// </summary>
        void SetVerificarMaquina(bool verificar);
        string GetTipoLicenca();
        /// <summary>
        /// License limits are returned as strings and must be parsed by the caller.
        /// </summary>
        string MaximoCartoesPermitidos();
        /// <summary>
        /// The limit for one facial type, passed as a string.
        /// </summary>
        string GetMaximoFaciaisPermitidos(string tipo);
        string TemLicencaFacial(string tipo);
        string GetIdServidor();
        object GetLicenca();
        /// <summary>
        /// The most recently stored licence row.
        /// </summary>
        Task<Licenciamento> ObterUltimaLicencaAsync(CancellationToken cancellationToken);
        /// <summary>
        /// Whether the licence allows the requests of the given controller namespace for this
        /// session's licence; false refuses the request.
        /// </summary>
        Task<bool> ValidarLicencaAsync(string? controller, Licenciamento licenca, object licencaSessao, CancellationToken cancellationToken);
    }
}
