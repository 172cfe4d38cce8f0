using Hardwareless.Application.Messages.Responses;

namespace Hardwareless.Domain.CustomData;

/// <summary>
/// Reply of a user search on a terminal; the list comes under the "users" key, named after the
/// object searched.
/// </summary>
public class BuscarUsuariosResponse
{
    public List<UsuarioResponse>? users { get; set; }
}
