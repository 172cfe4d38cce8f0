/*
 * Reuses the add batch shape; only the hidden ActionName differs.
 */
using MilaVan.Domain.Requests.RequestVehicleAdd;

namespace MilaVan.Domain.Requests.RequestVehicleUpdate;

public class VehicleUpdateMultiRequest : VehicleAddMultiRequest
{
    /// <summary>
    /// Constants resolve by the type named in code, so VehicleAddMultiRequest.ActionName still
    /// gives "insert".
    /// </summary>
    public new const string ActionName = "update";
}
