/*
 * Tracks the logged-in operator in each HTTP session, and keeps a process-wide map of the IP each
 * operator name last logged in from. SetOperador writes the name and id into the session and
 * records the IP. GetOperador then refuses a session whose operator is registered under a
 * different IP, and LogOutOperador clears both the map entry and the session. The methods that
 * read the session return null or do nothing when there is no current HttpContext; GetRemoteIP
 * does not check for one.
 */
using Microsoft.AspNetCore.Http;
using System.Collections.Concurrent;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Presentation
{
    public class SessionService: ISessionService
    {
        /// <summary>
        /// Static, so all scoped instances and requests share it; the key is the operator name and
        /// the value is the IP string.
        /// </summary>
        private static ConcurrentDictionary<string, string> _usuariosOnline = new();
        private IHttpContextAccessor _contextAccessor;
        public SessionService(IHttpContextAccessor contextAccessor)
        {
            _contextAccessor = contextAccessor;
        }

        public void SetOperador(string operador, int id, bool naoContar)
        {
            if (_contextAccessor.HttpContext != null)
            {
                _contextAccessor.HttpContext.Session.SetString("Operador", operador);
                _contextAccessor.HttpContext.Session.SetString("OperadorID", id.ToString());

                if (!naoContar)
                {
                    // AddOrUpdate overwrites the earlier IP, so after a login from a new address,
                    // sessions from the old address get null from GetOperador. Passing naoContar
                    // leaves the map untouched.
                    _usuariosOnline.AddOrUpdate(operador, GetRemoteIP(), (key, Value) => {
                        return GetRemoteIP();
                    });
                }
            }
        }

        public void LogOutOperador()
        {
            if (_contextAccessor.HttpContext != null)
            {
                // Goes through GetOperador, so if the name is registered under another IP it
                // returns null and the map entry is left in place.
                string? user = GetOperador();

                if (user != null)
                {
                    _usuariosOnline.TryRemove(user, out var Value);
                }

                _contextAccessor.HttpContext.Session.Remove("Operador");
                _contextAccessor.HttpContext.Session.Remove("OperadorID");
            }
        }

        public string? GetOperador()
        {
            if (_contextAccessor.HttpContext != null)
            {
                var operador = _contextAccessor.HttpContext.Session.GetString("Operador");

                if(operador != null && _usuariosOnline.TryGetValue(operador, out var IP) && IP != GetRemoteIP())
                {
                    return null;
                }
                else
                {
                    return operador;
                }
            }
            
            return null;
        }

        public int? GetOperadorID()
        {
            if (_contextAccessor.HttpContext != null)
            {
                var id = _contextAccessor.HttpContext.Session.GetString("OperadorID");
                // int.Parse throws if the stored value is not a number.
                return id == null ? null : int.Parse(id);
            }

            return null;
        }

        public string? GetRemoteIP()
        {
            // The X-Real-Host header takes precedence over the connection address when it is
            // present and not blank.
            var ipNoProxy = _contextAccessor.HttpContext!.Request.Headers["X-Real-Host"];
            if (!string.IsNullOrWhiteSpace(ipNoProxy))
            {
                return ipNoProxy;
            }

            // Throws if there is no HttpContext or no remote address; IPv4-mapped IPv6 addresses
            // come out in dotted IPv4 form.
            return _contextAccessor.HttpContext!.Connection.RemoteIpAddress!.MapToIPv4().ToString();
        }

        public int UsuariosOnline()
        {
            return _usuariosOnline.Count;
        }

        public ConcurrentDictionary<string, string> GetUsuariosOnline()
        {
            // Returns the live shared map, not a copy, so callers see current entries and can
            // change them.
            return _usuariosOnline;
        }

        public bool OperadorLogado(string operador)
        {
            // True for any name present in the map, whatever IP it was recorded under.
            return _usuariosOnline.TryGetValue(operador, out var IP);
        }

        /// <summary>
        /// No console session exists in this code (nothing opens one), so none is one.
        /// </summary>
        public bool IsConsole()
        {
            return false;
        }

        /// <summary>
        /// No consulta session exists in this code (nothing sets one), so none is one.
        /// </summary>
        public bool IsConsulta()
        {
            return false;
        }

        /// <summary>
        /// The session stores only the operator and its id (SetOperador), nothing of the licence,
        /// so there is none to hand over.
        /// </summary>
        public object GetLicence()
        {
            return null;
        }
    }
}
