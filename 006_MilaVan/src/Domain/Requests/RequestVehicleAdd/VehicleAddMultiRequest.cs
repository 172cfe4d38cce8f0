/*
 * Batch of vehicles sent with the "insert" action constant. Data starts as an empty list, and
 * VehicleUpdateMultiRequest reuses this class with its own constant.
 */
namespace MilaVan.Domain.Requests.RequestVehicleAdd;

public interface IVehicleAddMultiRequest
{
    List<VehicleAddRequestData> Data { get; set; }
}

public class VehicleAddMultiRequest : IVehicleAddMultiRequest
{
    public VehicleAddMultiRequest()
    {
        Data = new List<VehicleAddRequestData>();
    }

    public const string ActionName = "insert";

    public List<VehicleAddRequestData> Data { get; set; }
}
