/*
 * Single flag for RequestSetSensorStatus; Enable is false when it is not set.
 */
namespace MilaVan.Domain.Requests.RequestSetSensorStatus;

public interface ISetSensorStatusRequest
{
    bool Enable { get; set; }
}

public class SetSensorStatusRequest : ISetSensorStatusRequest
{
    public bool Enable { get; set; }
}
