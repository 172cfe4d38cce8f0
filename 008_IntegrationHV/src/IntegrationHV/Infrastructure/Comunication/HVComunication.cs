/*
 * Sends HTTP requests to one device and turns the replies into typed results. Each instance stores
 * one Digest credential for the base URL given to its constructor. It also keeps one RestClient
 * whose timeout is in milliseconds and which accepts only TLS certificates with no policy errors.
 * Each method sets the client's BaseUrl, sends a JSON or XML body, and treats status 0 as a
 * cancelled task. It then either deserializes the JSON reply into the requested type or returns
 * true for HTTP 200. Every call overwrites the shared BaseUrl and response field, so one instance
 * handles one request at a time. The bulk load chains three POSTs per person, and the last one is
 * a multipart body built by hand with HttpWebRequest.
 */
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.CargaMassa;
using IntegrationHikvision.Aggregates.Requests.Door;
using IntegrationHikvision.Aggregates.Requests.ListeningMode;
using Newtonsoft.Json;
using Newtonsoft.Json.Serialization;
using SixLabors.ImageSharp;
using SixLabors.ImageSharp.Formats;
using System.Net;
using System.Net.Http.Headers;
using System.Net.Security;
using System.Text;
using System.Web;


using RestSharp;

using System;
using System.Collections.Generic;
using System.IO;

using System.Runtime.Serialization.Json;




namespace IntegrationHV.Infrastructure.Comunication
{
    internal class HVComunication
    {
        /// <summary>
        /// The one client used by every method except CheckIfEquipmentIsOff; BaseUrl is reassigned
        /// before each request, so the client never keeps a fixed address.
        /// </summary>
        readonly RestClient _client = new RestClient();

        /// <summary>
        /// Holds the Digest credential registered in the constructor; CredentialCache matches by
        /// URI prefix, so every endpoint under the base URL uses it.
        /// </summary>
        readonly CredentialCache _credentialCache = new CredentialCache();

        /// <summary>
        /// Used for JSON request bodies and the multipart JSON part: properties that are null are
        /// left out of the JSON, and dates are written in ISO format.
        /// </summary>
        readonly JsonSerializerSettings _serializerSettings = new JsonSerializerSettings { DateFormatHandling = DateFormatHandling.IsoDateFormat, NullValueHandling = NullValueHandling.Ignore };

        /// <summary>
        /// The last response received; each request method overwrites it.
        /// </summary>
        IRestResponse? response;

        string User = "";
        string Pass = "";
        /// <summary>
        /// MIME strings used as header values and, in RestSharp, as the name of the request-body
        /// parameter, which RestSharp sends as the body's content type.
        /// </summary>
        public static class ContentTypes
        {
            public const string JSON = "application/json";
            public const string FORMDATA = "form-data";
            public const string JPEG = "image/jpeg";
            public const string JPG = "image/jpg";
            public const string XML = "application/xml";
        }
        /// <summary>
        /// The timeout is given in seconds and stored in milliseconds, so 10 becomes 10000. The
        /// certificate callback returns true only when sslPolicyErrors is None, so a self-signed or
        /// mismatched certificate fails the request.
        /// </summary>
        public HVComunication(string url, string user, string pass, int timeout)
        {
            User = user;
            Pass = pass;
            // The Uri constructor throws UriFormatException on a malformed url, so a bad address
            // fails here before any request is made.
            AddCredentialsToCacheIfDontExists(new Uri(url), "Digest", user, pass);
            _client.Timeout = timeout * 1000;
            _client.RemoteCertificateValidationCallback = (sender, certificate, chain, sslPolicyErrors) => sslPolicyErrors == SslPolicyErrors.None;
        }


        /// <summary>
        /// Strings pass through unchanged and other objects are serialized to JSON. The result is
        /// posted, and the reply body is deserialized into T whatever the HTTP status, so an error
        /// body is mapped onto T as well.
        /// </summary>
        internal T SendAsPostAndGetResult<T>(string url, object request) where T : class
        {
            _client.BaseUrl = new Uri(url);
            string content = PrepareStringContent(request, Encoding.UTF8);
            RestRequest req = new RestRequest(Method.POST);
            req.Credentials = _credentialCache;

            req.AddHeader("Content-Type", ContentTypes.JSON);
            // For a RequestBody parameter RestSharp uses the name as the content type, which is
            // why the MIME string is passed as the name.
            req.AddParameter(ContentTypes.JSON, content, ParameterType.RequestBody);

            response = _client.Execute(req);
            // RestSharp reports status 0 when no HTTP reply arrived, for example on a timeout or a
            // refused connection; every such case is raised as a cancelled task.
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        /// <summary>
        /// Builds the multipart body in memory and sends it with HttpWebRequest.
        /// definition[0].Content must be the object to send as JSON, and definition[1].Content must
        /// be a seekable Stream. The part names written are FaceDataRecord and FaceImage, in that
        /// order, and only the image part's ContentType is taken from the definition.
        /// </summary>
        internal T SendAsMultipartPostAndGetResult<T>(string url, List<MultipartDefinition> definition, bool disposeClient = true) where T : class
        {


            string content = string.Empty;
            MemoryStream memStream = new MemoryStream();
            // Serialized with _serializerSettings, so null properties of the face record are
            // omitted from the JSON part.
            var serialized = JsonConvert.SerializeObject(definition[0].Content, _serializerSettings);


            var webrequest = (HttpWebRequest)WebRequest.Create(url);
            // The boundary is fifteen dashes followed by the current tick count in hex; each
            // delimiter on the wire adds a leading "--", and the closing one also adds a trailing
            // "--".
            var boundary = "---------------" + DateTime.Now.Ticks.ToString("x");
            byte[] boundarybytes = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "\r\n");
            // If Content is not a Stream, the as cast yields null and the Length access below
            // throws.
            var imgstream = definition[1].Content as Stream;
            byte[] trailer = System.Text.Encoding.ASCII.GetBytes("--" + boundary + "--\r\n");


            webrequest.Credentials = _credentialCache;

            // Copies the RestClient timeout, which is already in milliseconds.
            webrequest.Timeout = _client.Timeout;
            webrequest.Method = "POST";
            webrequest.Accept = "text/html, application/xhtml+xml,";
            webrequest.Headers.Add("Accept-Language", "zh-CN");
            webrequest.ContentType = "multipart/form-data; boundary=" + boundary;
            webrequest.UserAgent = "Mozilla/5.0 (compatible; MSIE 9.0; Windows NT 6.1; WOW64; Trident/5.0)";
            webrequest.Headers.Add("Accept-Encoding", "gzip, deflate");
            webrequest.Headers.Add("Cache-Control", "no-cache");

            // Content-Length counts UTF-8 bytes rather than characters, so a JSON text holding one
            // two-byte character such as ã reports one more than its string length.
            string header = "Content-Disposition: form-data; name=\"" + "FaceDataRecord" + "\";\r\nContent-Type: application/json\r\nContent-Length: " + System.Text.Encoding.UTF8.GetByteCount(serialized).ToString() + "\r\n\r\n";
            ;

            byte[] headerbytes = System.Text.Encoding.UTF8.GetBytes(header);
            byte[] JSONBytes = System.Text.Encoding.UTF8.GetBytes(serialized);


            memStream.Write(boundarybytes, 0, boundarybytes.Length);
            memStream.Write(headerbytes, 0, headerbytes.Length);
            memStream.Write(JSONBytes, 0, JSONBytes.Length);

            // The image is rewound, copied whole into a byte array and closed, so the caller's
            // stream can't be read again after this call.
            byte[] imgBytes = new byte[imgstream.Length];
            imgstream.Position = 0;
            imgstream.Read(imgBytes, 0, imgBytes.Length);
            imgstream.Close();

            // The leading CRLF ends the JSON part before the next boundary line starts the image
            // part.
            header = $"\r\n--{boundary}\r\nContent-Disposition: form-data; name=\"FaceImage\";\r\nContent-Type: {definition[1].ContentType}\r\nContent-Length: {imgBytes.Length.ToString()}\r\n\r\n";

            headerbytes = System.Text.Encoding.UTF8.GetBytes(header);


            memStream.Write(headerbytes, 0, headerbytes.Length);
            memStream.Write(imgBytes, 0, imgBytes.Length);



            // This CRLF ends the image bytes before the closing boundary.
            byte[] enter = System.Text.Encoding.ASCII.GetBytes("\r\n");
            memStream.Write(enter, 0, enter.Length);

            //Write trailing boundary
            memStream.Write(trailer, 0, trailer.Length);



            // HttpWebRequest needs ContentLength before GetRequestStream when the body isn't
            // chunked; it equals the full buffered body built above.
            webrequest.ContentLength = memStream.Length;

            // The buffered body is copied into one array and written to the request stream in a
            // single call.
            Stream stremin = webrequest.GetRequestStream();
            memStream.Position = 0;
            byte[] tempBuffer = new byte[memStream.Length];
            memStream.Read(tempBuffer, 0, tempBuffer.Length);
            memStream.Close();


            stremin.Write(tempBuffer, 0, tempBuffer.Length);
            stremin.Close();



            // GetResponse throws WebException for a non-success HTTP status. The catch reads that
            // reply's body, so the device's JSON error status is still returned as T.
            try
            {
                var webresponse = (HttpWebResponse)webrequest.GetResponse();

                using (var sr = new StreamReader(webresponse.GetResponseStream(), System.Text.Encoding.GetEncoding("utf-8")))
                {
                    content = sr.ReadToEnd();


                }
                webresponse.Close();

            }
            catch (WebException ex)
            {

                using (var sr = new StreamReader(ex.Response.GetResponseStream(), System.Text.Encoding.UTF8))
                {


                    content = sr.ReadToEnd();


                }
            }
            imgstream.Close();

            webrequest.Abort();
            // Deserializes whichever body was read, from the success path or from the error
            // response.
            return JsonConvert.DeserializeObject<T>(content);


        }
        /// <summary>
        /// Same flow as SendAsPostAndGetResult but with the PUT method.
        /// </summary>
        internal T SendAsPutAndGetResult<T>(string url, object request) where T : class
        {
            _client.BaseUrl = new Uri(url);
            string content = PrepareStringContent(request, Encoding.UTF8);
            RestRequest req = new RestRequest(Method.PUT);
            req.Credentials = _credentialCache;

            req.AddHeader("Content-Type", ContentTypes.JSON);
            req.AddParameter(ContentTypes.JSON, content, ParameterType.RequestBody);

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        /// <summary>
        /// Sends a DELETE with no body and deserializes the reply into T after the status 0 check.
        /// </summary>
        public T SendAsDeleteAndGetResult<T>(string uri)
        {
            _client.BaseUrl = new Uri(uri);
            RestRequest req = new RestRequest(Method.DELETE);
            req.Credentials = _credentialCache;

            response = _client.Execute(req);

            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return JsonConvert.DeserializeObject<T>(response.Content);
        }

        /// <summary>
        /// Sends a GET with no body and deserializes the reply into T after the status 0 check.
        /// </summary>
        public T SendAsGetAndGetResult<T>(string uri)
        {
            _client.BaseUrl = new Uri(uri);
            RestRequest req = new RestRequest(Method.GET);
            req.Credentials = _credentialCache;

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }


            return JsonConvert.DeserializeObject<T>(response.Content);
        }
        /// <summary>
        /// Returns the whole IRestResponse typed as object, so callers must cast it to reach the
        /// raw bytes and headers of the image.
        /// </summary>
        public object GetPhoto(string uri)
        {
            _client.BaseUrl = new Uri(uri);
            RestRequest req = new RestRequest(Method.GET);
            req.Credentials = _credentialCache;

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return response;
        }
        /// <summary>
        /// ImageSharp finds the format from the content, not from a name, so a JPEG stream yields
        /// image/jpeg; data that isn't a known image makes Load throw. Load advances the stream,
        /// and SendAsMultipartPostAndGetResult rewinds it before reading.
        /// </summary>
        private static string GetMimeType(MemoryStream stream)
        {
            using (Image image = Image.Load(stream, out IImageFormat format))
            {
                return format.DefaultMimeType;
            }
        }
        /// <summary>
        /// Rewinds the stream and wraps it as HTTP content carrying the given media type header.
        /// </summary>
        private StreamContent PrepareStreamContent(Stream content, string contentType)
        {
            content.Position = 0;
            return new StreamContent(content)
            {
                Headers =
                    {
                        ContentType = new MediaTypeHeaderValue(contentType)
                    }
            };
        }

        /// <summary>
        /// A string argument is returned as it is, which lets pre-built XML through unchanged; any
        /// other object becomes JSON under _serializerSettings.
        /// </summary>
        private string PrepareStringContent(object content, Encoding? encoding = null)
        {
            if (encoding == null)
                encoding = Encoding.ASCII;

            string request;
            if (content is string s)
                request = s;
            else
                request = JsonConvert.SerializeObject(content, _serializerSettings);


            return request;
        }
        private void AddCredentialsToCacheIfDontExists(Uri uri, string authType, string user, string pass)
        {
            // CredentialCache.Add throws ArgumentException for a URI and auth type pair that is
            // already present, so the check makes repeated registration harmless.
            if (_credentialCache.GetCredential(uri, authType) == null)
                _credentialCache.Add(uri, authType, new NetworkCredential(user, pass));
        }

        /// <summary>
        /// Registers each person in three steps: user, then card, then face. A person whose step
        /// fails skips the remaining steps. The result list holds only failures, each tagged with
        /// the employeeNo; an exception for a person adds an empty result tagged with that employeeNo.
        /// </summary>
        internal IList<T> SendCargaMassaAndGetResult<T>(ICargaMassaRequest request, string FDID, string url) where T : class
        {

            List<T> listResults = new List<T>();
            T lastObject;
            foreach (var pessoa in request.pessoas)
            {
                try
                {
                    // url comes from Integrator with a trailing slash, so each device path is
                    // appended directly.
                    _client.BaseUrl = new Uri(url + "ISAPI/AccessControl/UserInfo/Record?format=json");
                    string content = PrepareStringContent(pessoa.UserInfo, Encoding.UTF8);
                    RestRequest req = new RestRequest(Method.POST);
                    req.Credentials = _credentialCache;

                    req.AddHeader("Content-Type", ContentTypes.JSON);
                    req.AddParameter(ContentTypes.JSON, content, ParameterType.RequestBody);

                    response = _client.Execute(req);
                    lastObject = JsonConvert.DeserializeObject<T>(response.Content);
                    // statusCode 1 is the success value tested after each step; T must implement
                    // IResponseStatus for these casts.
                    if ((lastObject as IResponseStatus).statusCode != 1)
                    {
                        (lastObject as IResponseStatus).Identificador = pessoa.UserInfo.UserInfo.employeeNo;
                        listResults.Add(lastObject);
                        continue;
                    }

                    _client.BaseUrl = new Uri(url + "ISAPI/AccessControl/CardInfo/Record?format=json");
                    string content2 = PrepareStringContent(pessoa.CardInfo, Encoding.UTF8);

                    req = new RestRequest(Method.POST);
                    req.Credentials = _credentialCache;

                    req.AddHeader("Content-Type", ContentTypes.JSON);
                    req.AddParameter(ContentTypes.JSON, content2, ParameterType.RequestBody);

                    response = _client.Execute(req);
                    lastObject = JsonConvert.DeserializeObject<T>(response.Content);
                    if ((lastObject as IResponseStatus).statusCode != 1)
                    {
                        (lastObject as IResponseStatus).Identificador = pessoa.UserInfo.UserInfo.employeeNo;
                        listResults.Add(lastObject);
                        continue;
                    }


                    // Every person's face record is filed under the FDID passed in by the caller,
                    // overriding any value it held.
                    pessoa.FaceInfo.FDID = FDID;

                    // Throws FormatException on invalid base64, which the catch below records as a
                    // failure for that person.
                    var img = new MemoryStream(Convert.FromBase64String(pessoa.FotoBase64))
                    {
                        Position = 0
                    };

                    // The JSON part must come first and the image second, because the multipart
                    // builder reads the list by index 0 and 1.
                    var definition = new List<MultipartDefinition>() { new MultipartDefinition("\"FaceDataRecord\"", ContentTypes.JSON, pessoa.FaceInfo),
                                           new MultipartDefinition("\"FaceImage\"", GetMimeType(img), img)
                    };

                    // The image stream is closed inside this call.
                    lastObject = SendAsMultipartPostAndGetResult<T>(url + "ISAPI/Intelligent/FDLib/FaceDataRecord?format=json", definition, false);

                    if ((lastObject as IResponseStatus).statusCode != 1)
                    {
                        (lastObject as IResponseStatus).Identificador = pessoa.UserInfo.UserInfo.employeeNo;
                        listResults.Add(lastObject);
                    }

                }
                catch (Exception)
                {
                    // Deserializing "{}" gives a T with default values; the null-conditional chain
                    // tags null instead of throwing again when UserInfo is missing.
                    T failed = JsonConvert.DeserializeObject<T>("{}");
                    (failed as IResponseStatus).Identificador = pessoa.UserInfo?.UserInfo?.employeeNo;
                    listResults.Add(failed);
                }

            }

            return listResults;
        }

        internal bool SendSetTimeAndGetResult<T>(string url, ISetTimeRequest request) where T : class
        {

            // The template contains no literal braces, so string.Format only fills {0} to {2};
            // adding a literal brace would need doubling as {{ or }}.
            string content = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><Time xmlns=\"http://www.isapi.org/ver20/XMLSchema\" version=\"2.0\"><timeMode>{0}</timeMode><localTime>{1}</localTime><timeZone>{2}</timeZone></Time>\r\n\r\n";


            _client.BaseUrl = new Uri(url);
            // Values are inserted as their ToString text without XML escaping, and the resulting
            // string passes through PrepareStringContent unchanged.
            string a = PrepareStringContent(string.Format(content, request.timeMode, request.localTime, request.timeZone), Encoding.UTF8);
            RestRequest req = new RestRequest(Method.PUT);
            req.Credentials = _credentialCache;

            req.AddHeader("Content-Type", ContentTypes.XML);
            req.AddParameter(ContentTypes.XML, a, ParameterType.RequestBody);

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            // Only HTTP 200 counts as success; any other status, including other 2xx codes,
            // returns false.
            return response.StatusCode == HttpStatusCode.OK;
        }

        internal bool SendOpenCloseDoorAndGetResult<T>(string url, IOpenCloseDoorRequest request) where T : class
        {

            string content = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><RemoteControlDoor version='2.0' xmlns='http://www.isapi.org/ver20/XMLSchema'>\r\n<cmd>{0}</cmd>\r\n</RemoteControlDoor>";


            _client.BaseUrl = new Uri(url);
            // Open true sends the command "open" and false sends "close".
            string a = PrepareStringContent(string.Format(content, request.Open ? "open" : "close"), Encoding.UTF8);
            RestRequest req = new RestRequest(Method.PUT);
            req.Credentials = _credentialCache;

            req.AddHeader("Content-Type", ContentTypes.XML);
            req.AddParameter(ContentTypes.XML, a, ParameterType.RequestBody);

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return response.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// Registers one notification host with id 1 by filling URL, IP and Port into the XML;
        /// string.Format writes a null value as empty text.
        /// </summary>
        internal bool SendConfigListeningModeAndGetResult<T>(string url, IEnableListening_Mode request) where T : class
        {

            string content = "<?xml version=\"1.0\" encoding=\"UTF-8\"?><HttpHostNotificationList version='2.0' xmlns='http://www.isapi.org/ver20/XMLSchema'>\r\n" +
                "<HttpHostNotification>\r\n" +
                "<id>1</id>\r\n" +
                "<url>{0}</url>\r\n" +
                "<protocolType>HTTP</protocolType>\r\n" +
                "<parameterFormatType>JSON</parameterFormatType>\r\n" +
                "<addressingFormatType>ipaddress</addressingFormatType>\r\n" +
                "<ipAddress>{1}</ipAddress>\r\n" +
                "<portNo>{2}</portNo>\r\n" +
                "<userName></userName>\r\n" +
                "<httpAuthenticationMethod>none</httpAuthenticationMethod>\r\n" +
                "<SubscribeEvent>\r\n" +
                "<eventMode>list</eventMode>\r\n" +
                "<EventList>\r\n" +
                "<Event>\r\n" +
                "<type>AccessControllerEvent</type>\r\n" +
                "<minorAlarm></minorAlarm>\r\n" +
                "<minorException></minorException>\r\n" +
                "<minorOperation></minorOperation>\r\n" +
                "<minorEvent>0x0a,0x19,0x4b,0x4c</minorEvent>\r\n" +
                "</Event>\r\n" +
                "</EventList>\r\n" +
                "</SubscribeEvent></HttpHostNotification>\r\n" +
                "</HttpHostNotificationList>";


            _client.BaseUrl = new Uri(url);
            string a = PrepareStringContent(string.Format(content, request.URL, request.IP, request.Port), Encoding.UTF8);
            RestRequest req = new RestRequest(Method.PUT);
            req.Credentials = _credentialCache;

            req.AddHeader("Content-Type", ContentTypes.XML);
            req.AddParameter(ContentTypes.XML, a, ParameterType.RequestBody);

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return response.StatusCode == HttpStatusCode.OK;
        }

        internal bool SendDoorConfigToServerAndGetResult<T>(string url, IDoorConfigRequest request) where T : class
        {

            string content = "<?xml version=\"1.0\" encoding=\"UTF-8\"?>\r\n<DoorParam version=\"2.0\" xmlns=\"http://www.isapi.org/ver20/XMLSchema\">\r\n<openDuration>{0}</openDuration>\r\n</DoorParam>";


            _client.BaseUrl = new Uri(url);
            // openDuration is an int, so its text is a plain integer in the DoorParam element.
            string a = PrepareStringContent(string.Format(content, request.openDuration), Encoding.UTF8);
            RestRequest req = new RestRequest(Method.PUT);
            req.Credentials = _credentialCache;

            req.AddHeader("Content-Type", ContentTypes.XML);
            req.AddParameter(ContentTypes.XML, a, ParameterType.RequestBody);

            response = _client.Execute(req);
            if ((int)response.StatusCode == 0)
            {

                //cancelada por timeout
                throw new Exception("A task was canceled");
            }

            return response.StatusCode == HttpStatusCode.OK;
        }

        /// <summary>
        /// Uses its own RestClient without the credential cache, and the result still replaces the
        /// shared response field. The HTTP status code is not checked, so any reply within the
        /// timeout, including an error status, gives false.
        /// </summary>
        internal bool CheckIfEquipmentIsOff(string url, int timeout)
        {
            var client = new RestClient(url);
            var request = new RestRequest(Method.GET);
            client.Timeout = timeout * 1000;
            DateTime agora = DateTime.Now;
            response = client.Execute(request);
            // For a timeout of 10, a reply after 3 s gives false and a hang of 10 s or more gives
            // true; a call the client reports as timed out gives true too, as its timer can fire a
            // moment before this clock shows the full time.
            if (response.ResponseStatus != RestSharp.ResponseStatus.TimedOut && DateTime.Now - agora < TimeSpan.FromSeconds(timeout))
                return false;
            return true;
        }
    }
}
