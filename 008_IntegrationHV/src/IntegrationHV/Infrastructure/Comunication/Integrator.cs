/*
 * Static helpers that each build a device URL from the server's address, port and endpoint, create
 * a new HVComunication with that server's facial credentials and timeout, and make one call on it.
 * The timeout falls back to 10 seconds when the configured value is not positive. Each call gets
 * its own communication object, so no client, credential or response state carries over between
 * calls. MultipartDefinition describes one part of a multipart body by name, content type, content
 * and encoding.
 */
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.CargaMassa;
using IntegrationHikvision.Aggregates.Requests.Door;
using IntegrationHikvision.Aggregates.Requests.ListeningMode;
using System;
using System.Collections.Generic;
using System.Text;

namespace IntegrationHV.Infrastructure.Comunication
{

    /// <summary>
    /// Generic over the reply type; the class keeps no static state, so every method depends only
    /// on its arguments.
    /// </summary>
    internal static class Integrator<TResponse> where TResponse : class
    {
        public static TResponse SendRequestToServerAsPost(IHikVisionData server, string endpoint, object request)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            return comm.SendAsPostAndGetResult<TResponse>(strUrl, request);
        }

        public static TResponse SendMultipartRequestToServerAsPost(IHikVisionData server, string endpoint, List<MultipartDefinition> definition)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            // disposeClient is left at its default of true here, while the bulk load passes false.
            return comm.SendAsMultipartPostAndGetResult<TResponse>(strUrl, definition);
        }

        public static TResponse SendRequestToServerAsPut(IHikVisionData server, string endpoint, object request)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            return comm.SendAsPutAndGetResult<TResponse>(strUrl, request);
        }

        public static TResponse SendRequestToServerAsGet(IHikVisionData server, string endpoint)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            return comm.SendAsGetAndGetResult<TResponse>(strUrl);
        }

        public static object SendGetPhoto(IHikVisionData server, string endpoint)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            return comm.GetPhoto(strUrl);
        }

        public static TResponse SendRequestToServerAsDelete(IHikVisionData server, string endpoint)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            return comm.SendAsDeleteAndGetResult<TResponse>(strUrl);
        }

        public static IList<TResponse> SendCargaMassaToServer(IHikVisionData server, ICargaMassaRequest request, string FDID)
        {
            // An empty endpoint gives the base URL ending in a slash, and the bulk load appends
            // each device path to it.
            string strUrl = PrepareUrl(server, "");
            var comm = PrepareComms(server);
            return comm.SendCargaMassaAndGetResult<TResponse>(request, FDID, strUrl);
        }

        public static bool SendSetTimeToServer(IHikVisionData server, ISetTimeRequest request)
        {
            string strUrl = PrepareUrl(server, "ISAPI/System/time");
            var comm = PrepareComms(server);
            return comm.SendSetTimeAndGetResult<TResponse>(strUrl, request);
        }
        
        public static bool OpenCloseDoorToServer(IHikVisionData server, IOpenCloseDoorRequest request)
        {
            string strUrl = PrepareUrl(server, "ISAPI/AccessControl/RemoteControl/door/65535");
            var comm = PrepareComms(server);
            return comm.SendOpenCloseDoorAndGetResult<TResponse>(strUrl, request);
        }
        public static bool SendConfigListeningModeToServer(IHikVisionData server, IEnableListening_Mode request)
        {
            string strUrl = PrepareUrl(server, "ISAPI/Event/notification/httpHosts");
            var comm = PrepareComms(server);
            return comm.SendConfigListeningModeAndGetResult<TResponse>(strUrl, request);
        }

        public static bool SendDoorConfigToServer(IHikVisionData server, IDoorConfigRequest request)
        {
            string strUrl = PrepareUrl(server, "ISAPI/AccessControl/Door/param/1");
            var comm = PrepareComms(server);
            return comm.SendDoorConfigToServerAndGetResult<TResponse>(strUrl, request);
        }

        public static bool CheckIfEquipmentIsOff(IHikVisionData server, string endpoint)
        {
            string strUrl = PrepareUrl(server, endpoint);
            var comm = PrepareComms(server);
            // The same fallback as PrepareComms is repeated because CheckIfEquipmentIsOff builds
            // its own client with this value.
            int timeout = server.Timeout > 0 ? server.Timeout : 10;

            return comm.CheckIfEquipmentIsOff(strUrl, timeout);
        }
        private static HVComunication PrepareComms(IHikVisionData serverData)
        {


            // The credential is registered for the base URL with no endpoint, so by prefix
            // matching it covers every endpoint built by PrepareUrl for the same server.
            string strUrl = PrepareUrl(serverData, "");

            string user = serverData.FacialUser;
            string pass = serverData.FacialPassword;

            int timeout = serverData.Timeout > 0 ? serverData.Timeout : 10;

            return new HVComunication(strUrl, user, pass, timeout);
        }

        static string PrepareUrl(IHikVisionData server, string endpoint)
        {
            return AddDoublePoints(server.RequestURL) + AddSlash(server.RequestPort) + endpoint;
        }

        static string AddSlash(string s)
        {
            // A port already ending in a slash is left as it is, so the separator is never
            // doubled.
            if (!s.EndsWith("/"))
            {
                return s + "/";
            }
            return s;
        }
        static string AddDoublePoints(string s)
        {
            // An address already ending in a colon is left as it is, so the separator is never
            // doubled.
            if (!s.EndsWith(":"))
            {
                return s + ":";
            }
            return s;
        }
    }

    /// <summary>
    /// Describes one multipart part; every property has a private setter, so a definition can't
    /// change after construction.
    /// </summary>
    internal class MultipartDefinition
    {

        public string Name { get; private set; }
        public string ContentType { get; private set; }
        public object Content { get; private set; }

        public Encoding Encoding { get; private set; } = Encoding.UTF8;

        /// <summary>
        /// A null name, content type or content throws ArgumentNullException, and the encoding
        /// stays UTF-8.
        /// </summary>
        public MultipartDefinition(string name, string contentType, object content)
        {
            Name = name ?? throw new ArgumentNullException(nameof(name));
            ContentType = contentType ?? throw new ArgumentNullException(nameof(contentType));
            Content = content ?? throw new ArgumentNullException(nameof(content));
        }

        /// <summary>
        /// Same checks as the other constructor, plus a null encoding throws instead of replacing
        /// the UTF-8 default.
        /// </summary>
        public MultipartDefinition(string name, string contentType, object content, Encoding encoding) : this(name, contentType, content)
        {
            Encoding = encoding ?? throw new ArgumentNullException(nameof(encoding));
        }
    }
}
