/*
 * Connection settings passed to every IIntegration method: user and password, URL, port and
 * Timeout. The port is kept as a string, and the Timeout carries no unit here.
 */
namespace MilaVan.Domain.Common;

public interface IServerData
{
    string FacialUser { get; set; }
    string FacialPassword { get; set; }
    string RequestURL { get; set; }
    string RequestPort { get; set; }
    int Timeout { get; set; }
}

public class ServerData : IServerData
{
    public string FacialUser { get; set; }
    public string FacialPassword { get; set; }
    public string RequestURL { get; set; }
    public string RequestPort { get; set; }
    public int Timeout { get; set; }
}
