/*
 * Routes each operation to a new communication object built from a server's settings. It first
 * turns the host, port and endpoint into an HTTP URL, then creates a client with the server's
 * facial credentials and timeout, and finally calls the matching method. The bulk person and
 * vehicle methods pass an empty endpoint, so the URL ends in a slash and the communication layer
 * appends the CGI paths itself.
 */
using MilaVan.Domain.Common;
using MilaVan.Domain.Requests.RequestPersonAdd;
using MilaVan.Domain.Requests.RequestPersonDelete;
using MilaVan.Domain.Requests.RequestVehicleAdd;
using MilaVan.Domain.Requests.RequestVehicleDelete;
using MilaVan.Domain.Requests.RequestVehicleUpdate;

namespace MilaVan.Infrastructure.Comunication
{
    internal static class Integrator
    {
        /// <summary>
        /// The same timeout, with 10 seconds when the setting is zero or negative, is used both for
        /// the client and as the limit for judging the device offline.
        /// </summary>
        public static bool CheckIfEquipmentIsOff(IServerData server, string endpoint)
        {
            var url = PrepareUrl(server, endpoint);

            var comms = PrepareComms(server);
            return comms.CheckIfEquipmentIsOff(url, server.Timeout > 0 ? server.Timeout : 10);
        }

        public static RequestResult SendRequestToServerAsGet(IServerData server, string endpoint, Dictionary<string, string> queryParams)
        {
            var url = PrepareUrl(server, endpoint);

            var comms = PrepareComms(server);
            return comms.SendGetAndGetResult(url, queryParams);
        }

        public static RequestResult SendRequestToServerAsPost(IServerData server, string endpoint, Dictionary<string, string> queryParams, string? body = null)
        {
            var url = PrepareUrl(server, endpoint);

            var comms = PrepareComms(server);
            return comms.SendPostAndGetResult(url, queryParams, body);
        }

        public static IEnumerable<IRequestResult> SendCargaMassaToServer(PersonAddMultiRequest request, ServerData server)
        {
            var url = PrepareUrl(server, "");

            var comms = PrepareComms(server);
            return comms.SendCargaMassaAndGetResult(request, url);
        }

        /// <summary>
        /// Unlike the other bulk methods, this one takes an endpoint, and every removeMulti group
        /// is sent to that one URL.
        /// </summary>
        public static IEnumerable<IRequestResult> SendDeleteMassaToServer(DeleteMultiRequest request, ServerData server, string endpoint)
        {
            var url = PrepareUrl(server, endpoint);

            var comms = PrepareComms(server);
            return comms.SendDeleteMassaAndGetResult(request, url);
        }
        public static IEnumerable<IRequestResult> SendVehicleCargaMassaToServer(VehicleAddMultiRequest request, ServerData server)
        {
            var url = PrepareUrl(server, "");

            var comms = PrepareComms(server);
            return comms.SendVehicleCargaMassaAndGetResult(request, url);
        }

        public static IEnumerable<IRequestResult> SendVehicleDeleteMassaToServer(VehicleDeleteMultiRequest request, ServerData server)
        {
            var url = PrepareUrl(server, "");

            var comms = PrepareComms(server);
            return comms.SendVehicleDeleteMassaAndGetResult(request, url);
        }
        public static IEnumerable<IRequestResult> SendVehicleUpdateMassaToServer(VehicleUpdateMultiRequest request, ServerData server)
        {
            var url = PrepareUrl(server, "");

            var comms = PrepareComms(server);
            return comms.SendVehicleUpdateMassaAndGetResult(request, url);
        }


        /// <summary>
        /// A new instance is built for every call, so no client state or last reply is carried from
        /// one operation to the next. A timeout of zero or less becomes 10 seconds.
        /// </summary>
        private static DahuaComunication PrepareComms(IServerData serverData)
        {
            var comms = new DahuaComunication(serverData.FacialUser, serverData.FacialPassword, serverData.Timeout > 0 ? serverData.Timeout : 10);
            return comms;
        }

        private static string PrepareUrl(IServerData server, string endpoint)
        {
            return string.Format("http://{0}:{1}/{2}", server.RequestURL, server.RequestPort, endpoint);
        }
    }
}
