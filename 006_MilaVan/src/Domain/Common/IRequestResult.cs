/*
 * Result shape returned by IIntegration calls: a short Code, a Message and a PIN, with
 * RequestResult as its plain settable implementation.
 */
namespace MilaVan.Domain.Common;

public interface IRequestResult
{
    short Code { get; set; }
    string Message { get; set; }
    string PIN { get; set; }
}

public class RequestResult : IRequestResult
{
    public short Code { get; set; }
    public string Message { get; set; }
    public string PIN { get; set; }
}
