/*
 * Contract for operations on a remote server: each method takes a ServerData with the connection
 * settings, and most also take a request object from the Domain.Requests namespaces. Batch
 * operations return a sequence of IRequestResult, and single operations return one result. A few
 * methods return other types instead: a Users value, a long count, an untyped object or a string.
 */
using System.Collections.Generic;
using MilaVan.Domain.Common;
using MilaVan.Domain.Requests.RequestHolidaysAdd;
using MilaVan.Domain.Requests.RequestLogsGet;
using MilaVan.Domain.Requests.RequestPersonAdd;
using MilaVan.Domain.Requests.RequestPersonDelete;
using MilaVan.Domain.Requests.RequestScheduleAdd;
using MilaVan.Domain.Requests.RequestSetSensorStatus;
using MilaVan.Domain.Requests.RequestSetUnlockHoldInterval;
using MilaVan.Domain.Requests.RequestVehicleAdd;
using MilaVan.Domain.Requests.RequestVehicleDelete;
using MilaVan.Domain.Requests.RequestVehicleUpdate;
using static MilaVan.EntryPoint.IntegrationDahua;

namespace MilaVan.EntryPoint;

public interface IIntegration
{
    IEnumerable<IRequestResult> RequestPersonDelete(DeleteRequest request, ServerData server);
    IEnumerable<IRequestResult> RequestPersonAdd(PersonAddRequest request, ServerData server);
    IEnumerable<IRequestResult> RequestPeopleDelete(ServerData server);
    /// <summary>
    /// Users comes in through the using static directive above, not from the Domain namespaces.
    /// </summary>
    Users RequesPeopleGetAllCards(ServerData server);
    IRequestResult RequestSetTime(ServerData server);
    IEnumerable<IRequestResult> RequestPersonAddMulti(PersonAddMultiRequest request, ServerData server);
    IEnumerable<IRequestResult> RequestVehicleAddMulti(VehicleAddMultiRequest request, ServerData server);
    IEnumerable<IRequestResult> RequestVehicleDeleteMulti(VehicleDeleteMultiRequest request, ServerData server);
    IEnumerable<IRequestResult> RequestVehicleUpdateMulti(VehicleUpdateMultiRequest request, ServerData server);
    /// <summary>
    /// The index travels beside the request rather than inside ScheduleAddRequest, so the caller
    /// chooses it on each call.
    /// </summary>
    IRequestResult RequestScheduleAdd(ScheduleAddRequest request, ServerData server, int index);
    IRequestResult RequestLogsGet(LogsGetRequest request, ServerData server);
    long RequestPeopleCount(ServerData server);
    IRequestResult RequestHolidayAdd(HolidayAddRequest request, ServerData server);
    IRequestResult RequestSetSensorStatus(SetSensorStatusRequest request, ServerData server);
    IRequestResult RequestSetUnlockHoldInterval(SetUnlockHoldInterval request, ServerData server);

    IEnumerable<IRequestResult> RequestConfigOnlineMode(ServerData server,
        string servidorTratarEventos);

    IRequestResult RequestCloseDoor(ServerData server);
    IRequestResult RequestOpenDoor(ServerData server);
    IRequestResult RequestDoorState(ServerData server);
    /// <summary>
    /// The result is typed as object, so callers must know its concrete type before they can use
    /// it.
    /// </summary>
    object RequestGetFotos(ServerData server, List<string> ids);
    /// <summary>
    /// The card number is passed as a string, and the result is a string rather than an
    /// IRequestResult.
    /// </summary>
    string RequestFindUserByCardNo(string cardNoHex, ServerData server);
}
