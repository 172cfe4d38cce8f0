/*
 * Batch removal of vehicles by plate number, tagged with the "remove" action constant; Data starts
 * as an empty list.
 */
namespace MilaVan.Domain.Requests.RequestVehicleDelete;

public interface IVehicleDeleteMultiRequest
{
    List<VehicleDeleteRequestData> Data { get; set; }
}

public class VehicleDeleteMultiRequest : IVehicleDeleteMultiRequest
{
    public VehicleDeleteMultiRequest()
    {
        Data = new List<VehicleDeleteRequestData>();
    }

    public const string ActionName = "remove";

    public List<VehicleDeleteRequestData> Data { get; set; }
}
