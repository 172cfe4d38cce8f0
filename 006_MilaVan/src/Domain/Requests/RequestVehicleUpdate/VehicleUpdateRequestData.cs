/*
 * Update item identical to VehicleAddRequestData, so it fits the inherited Data list.
 */
using MilaVan.Domain.Requests.RequestVehicleAdd;

namespace MilaVan.Domain.Requests.RequestVehicleUpdate;

public class VehicleUpdateRequestData : VehicleAddRequestData
{
}
