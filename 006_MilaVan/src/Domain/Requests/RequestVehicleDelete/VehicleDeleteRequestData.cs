/*
 * One removal item, holding just the PlateNumber.
 */
namespace MilaVan.Domain.Requests.RequestVehicleDelete;

public interface IVehicleDeleteRequestData
{
    string PlateNumber { get; set; }
}

public class VehicleDeleteRequestData : IVehicleDeleteRequestData
{
    public string PlateNumber { get; set; }
}
