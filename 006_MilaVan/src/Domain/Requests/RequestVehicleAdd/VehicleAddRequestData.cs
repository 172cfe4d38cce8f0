/*
 * One vehicle record. Every field is a plain string, including BeginTime and CancelTime, so no
 * format or ordering is enforced here. VehicleUpdateRequestData inherits the record unchanged.
 */
namespace MilaVan.Domain.Requests.RequestVehicleAdd;

public interface IVehicleAddRequestData
{
    string name { get; set; }
    string MasterOfCar { get; set; }
    string PlateColor { get; set; }
    string VehicleColor { get; set; }
    string BeginTime { get; set; }
    string CancelTime { get; set; }
    string PlateNumber { get; set; }
}

public class VehicleAddRequestData : IVehicleAddRequestData
{
    public string name { get; set; }
    public string MasterOfCar { get; set; }
    public string PlateColor { get; set; }
    public string VehicleColor { get; set; }
    public string BeginTime { get; set; }
    public string CancelTime { get; set; }
    public string PlateNumber { get; set; }
}
