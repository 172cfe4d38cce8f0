using System.Collections.Concurrent;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface ISessionService
    {
        /// <summary>
        /// naoContar keeps this login out of the online users count.
        /// </summary>
        void SetOperador(string operador, int id, bool naoContar);

        void LogOutOperador();

        string GetOperador();

        int? GetOperadorID();

        string GetRemoteIP();

        int UsuariosOnline();

        /// <summary>
        /// Keyed collection of the operators currently online.
        /// </summary>
        ConcurrentDictionary<string, string> GetUsuariosOnline();

        bool OperadorLogado(string operador);

        /// <summary>
        /// Console and consulta sessions would not be licence-checked by the request pipeline; no
        /// such session exists in this code, so both answer false.
        /// </summary>
        bool IsConsole();

        bool IsConsulta();

        /// <summary>
        /// The licence this session runs under, handed to the licence validation.
        /// </summary>
        object GetLicence();
    }
}
