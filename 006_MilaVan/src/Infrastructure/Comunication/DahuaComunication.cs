/*
 * Sends HTTP requests with digest authentication to a device's CGI endpoints and turns each reply
 * into RequestResult objects holding the body and status code. One RestClient field is shared by
 * every method. Each method points its BaseUrl at the endpoint it needs just before executing, and
 * the latest reply is left in the response field. The bulk methods loop over the request data,
 * reusing one RestRequest after clearing its parameters. The person and vehicle bulk methods
 * record only failed calls, while the delete-by-user method records the reply to every batch.
 * Vehicle delete and update first look up a record number by plate, then act on that record.
 */
using RestSharp;
using RestSharp.Authenticators.Digest;
using MilaVan.Domain.Common;
using MilaVan.Domain.Requests.RequestPersonAdd;
using MilaVan.Domain.Requests.RequestPersonDelete;
using MilaVan.Domain.Requests.RequestVehicleAdd;
using MilaVan.Domain.Requests.RequestVehicleDelete;
using MilaVan.Domain.Requests.RequestVehicleUpdate;
using System.Security.Cryptography.X509Certificates;
using Newtonsoft.Json;

namespace MilaVan.Infrastructure.Comunication
{
    public class DahuaComunication
    {
        /// <summary>
        /// Holds the reply of the most recent call made by any method of this instance; each call
        /// overwrites it.
        /// </summary>
        private IRestResponse response;
        /// <summary>
        /// Shared by all methods except the equipment check. Calls on one instance must run one at
        /// a time, because each call rewrites BaseUrl before executing.
        /// </summary>
        private RestClient client = new RestClient();
        private string User = "";
        private string Pass = "";


        /// <summary>
        /// Metodo construtor da classe <see cref="DahuaComunication"/>
        /// </summary>
        /// <param name="user">Nome do usuario da camera</param>
        /// <param name="pass">Senha do usuario da camera</param>
        /// <param name="timeout">Timeout em segundos para a requisicao</param>
        public DahuaComunication(string user, string pass, int timeout)
        {
            User = user;
            Pass = pass;
            // The caller passes seconds and RestSharp expects milliseconds, so a timeout of 10
            // becomes 10000.
            client.Timeout = timeout * 1000; // timeout em milliseconds
            client.AddDefaultHeader("Accept", "*/*");
            // Every request sent through the shared client answers the device's digest challenge
            // with these credentials.
            client.Authenticator = new DigestAuthenticator(user, pass);

        }
        /// <summary>
        /// Runs a GET on the full URL given, with each dictionary entry added as a query parameter,
        /// and returns the body with the numeric status code. A record lookup by UserID is the one
        /// case that returns the record number instead of the whole body.
        /// </summary>
        internal RequestResult SendGetAndGetResult(string url, Dictionary<string, string> queryParams)
        {
            client.BaseUrl = new Uri(url);
            var request = new RestRequest(Method.GET);
            foreach (var item in queryParams)
            {
                request.AddQueryParameter(item.Key, item.Value);
            }

            response = client.Execute(request);

            if (url.Contains("cgi-bin/recordFinder.cgi") && queryParams.ContainsKey("condition.UserID"))
            {
                // Takes the first line of the body that mentions RecNo, splitting on carriage
                // return. If no line matches, recno is null and stays null.
                var recno = response.Content.Split('\r').Where(l => l.Contains("RecNo")).FirstOrDefault();
                // Keeps the text after "RecNo" and the one character that follows it. A null line
                // passes through, so the result's Message is null when nothing matched.
                recno = recno?.Substring(recno.IndexOf("RecNo") + 6);
                return new RequestResult { Message = recno, Code = (short)response.StatusCode };
            }

            return new RequestResult { Message = response.Content, Code = (short)response.StatusCode };
        }

        /// <summary>
        /// Works like the GET method but sends a POST marked as JSON. The body is attached only
        /// when one is given, so with a null body only the query parameters are sent.
        /// </summary>
        internal RequestResult SendPostAndGetResult(string url, Dictionary<string, string> queryParams, string? body = null)
        {
            client.BaseUrl = new Uri(url);
            var request = new RestRequest(Method.POST);
            request.AddHeader("Content-Type", "application/json");
            foreach (var item in queryParams)
            {
                request.AddQueryParameter(item.Key, item.Value);
            }
            if (body != null)
            {
                request.AddParameter("application/json", body, ParameterType.RequestBody);
            }

            response = client.Execute(request);

            return new RequestResult { Message = response.Content, Code = (short)response.StatusCode };
        }

        internal bool CheckIfEquipmentIsOff(string url, int timeout)
        {
            // Uses a separate client with no authenticator, so any reply that arrives in time,
            // even an authentication error, counts as online.
            var clientOff = new RestClient(url);
            var request = new RestRequest(Method.GET);
            clientOff.Timeout = timeout * 1000;
            var requestStartTime = DateTime.Now;

            response = clientOff.Execute(request);
            // Reports the device as off only when the call runs out the timeout: the client says it
            // timed out (its timer can fire a moment before this clock shows the full time) or the
            // call lasted that long. For example, with a timeout of 10, a refused connection after
            // 2 s counts as online.
            if (response.ResponseStatus != ResponseStatus.TimedOut && DateTime.Now - requestStartTime < TimeSpan.FromSeconds(timeout))
                return false;

            return true;
        }

        /// <summary>
        /// For each person, first inserts an access card record, then, only if that call succeeded
        /// and PersonInfo is present, adds the face photo for the same UserID. One person's failure
        /// does not stop the loop. The returned list holds only failed calls.
        /// </summary>
        internal IEnumerable<IRequestResult> SendCargaMassaAndGetResult(PersonAddMultiRequest request, string url)
        {
            IList<IRequestResult> result = new List<IRequestResult>();
            var recordUpdaterRequest = new RestRequest(Method.GET);
            var faceInfoManagerRequest = new RestRequest(Method.POST);
            faceInfoManagerRequest.AddHeader("Content-Type", "application/json");

            foreach (var requestData in request.Data)
            {

                #region Criacao do Usuário

                // The request object is reused for every person, so the old parameters must go.
                // For example, if the previous person had three time sections and this one has
                // one, TimeSections[1] and [2] would otherwise still be sent.
                recordUpdaterRequest.Parameters.Clear();
                recordUpdaterRequest.AddOrUpdateParameter("action", "insert");
                recordUpdaterRequest.AddOrUpdateParameter("name", "AccessControlCard");
                // A name of 31 characters or fewer is sent as is; a 40-character name is cut to
                // its first 30 characters and then trimmed.
                if (requestData.UserCard.CardName.Length > 31)
                {
                    recordUpdaterRequest.AddOrUpdateParameter("CardName", requestData.UserCard.CardName.Substring(0, 30).Trim());
                }
                else
                {
                    recordUpdaterRequest.AddOrUpdateParameter("CardName", requestData.UserCard.CardName);
                }
                recordUpdaterRequest.AddOrUpdateParameter("CardNo", requestData.UserCard.CardNo);
                recordUpdaterRequest.AddOrUpdateParameter("UserID", requestData.UserID);
                recordUpdaterRequest.AddOrUpdateParameter("CardStatus", requestData.UserCard.CardStatus.ToString());
                recordUpdaterRequest.AddOrUpdateParameter("CardType", requestData.UserCard.CardType.ToString());
                // Every card is given door index 0.
                recordUpdaterRequest.AddOrUpdateParameter("Doors[0]", "0");
                if(requestData.UserCard.TimeSections != null)
                {
                    for (int i = 0; i < requestData.UserCard.TimeSections.Count; i++)
                    {
                        recordUpdaterRequest.AddOrUpdateParameter($"TimeSections[{i}]", requestData.UserCard.TimeSections[i].ToString());
                    }
                }

                // The base URL ends in a slash from the caller, so the CGI path is appended
                // directly.
                client.BaseUrl = new Uri(url + "cgi-bin/recordUpdater.cgi");
                response = client.Execute(recordUpdaterRequest);

                #endregion

                #region Criacao da Foto

                // The photo is sent only if the card insert returned 200. A failed card insert is
                // reported as a failed photo would be, tagged with the UserID in PIN.
                if ((short)response.StatusCode != 200)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode, PIN = requestData.UserID });
                }
                // A person without PersonInfo gets only the card, and a successful card call adds
                // nothing to the result.
                if ((short)response.StatusCode == 200 && requestData.PersonInfo != null)
                {
                    // JsonConvert.ToString quotes and escapes the values, so text can be dropped
                    // into this hand-built JSON.
                    // ""FaceData"": {JsonConvert.SerializeObject(requestData.PersonInfo.FaceData)},
                    // ""RoomNo"": {JsonConvert.SerializeObject(requestData.PersonInfo.RoomNo)}
                    var faceInfoManagerBody =$@"
                            {{
                                ""UserID"": {JsonConvert.ToString($"{requestData.UserID}")},
                                ""Info"": {{
                                    ""UserName"": {JsonConvert.ToString($"{requestData.PersonInfo.UserNamer}")},
                                    ""PhotoData"": {JsonConvert.SerializeObject(requestData.PersonInfo.PhotoData)}
                                }}
                            }}";

                    client.BaseUrl = new Uri(url + "cgi-bin/FaceInfoManager.cgi");

                    // Clears the previous person's action and body so that only one body parameter
                    // is sent.
                    faceInfoManagerRequest.Parameters.Clear();
                    faceInfoManagerRequest.AddQueryParameter("action", "add");
                    // For a request-body parameter RestSharp takes the name as the body's content
                    // type.
                    faceInfoManagerRequest.AddOrUpdateParameter("application/json", faceInfoManagerBody, ParameterType.RequestBody);

                    response = client.Execute(faceInfoManagerRequest);
                    // Photo failures are reported, tagged with the UserID in PIN. An empty result
                    // means no card or photo call failed.
                    if ((short)response.StatusCode != 200)
                    {
                        result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode, PIN = requestData.UserID });
                    }
                }

                #endregion


            }
            return result;
        }


        /// <summary>
        /// Removes users by UserID in groups of at most ten, making one removeMulti call per group
        /// through the GET method. For example, 23 users give groups of 10, 10 and 3. The result
        /// holds every group's reply, successful or not, in group order.
        /// </summary>
        internal IEnumerable<IRequestResult> SendDeleteMassaAndGetResult(DeleteMultiRequest request, string url)
        {
            IList<IRequestResult> result = new List<IRequestResult>();

            var totalItems = request.Data.Count;
            var listOfUsersList = new List<List<string>>();

            // With ten or fewer users, including none, a single group is made. An empty list still
            // sends one call that carries only the action.
            if (totalItems > 10)
            {
                int actualPosition = 0;
                while (totalItems > 0)
                {
                    if (totalItems > 10)
                    {
                        listOfUsersList.Add(request.Data.GetRange(actualPosition, 10).Select(d => d.UserID).ToList());
                    }
                    else
                    {
                        // The last group takes whatever is left, so GetRange never reads past the
                        // end of the list.
                        listOfUsersList.Add(request.Data.GetRange(actualPosition, totalItems).Select(d => d.UserID).ToList());
                    }

                    actualPosition += 10;
                    totalItems = totalItems - 10;
                }
            }
            else
            {
                listOfUsersList.Add(request.Data.Select(d => d.UserID).ToList());
            }

            foreach (var users in listOfUsersList)
            {
                var parameters = new Dictionary<string, string>();
                parameters.Add("action", "removeMulti");
                for (int i = 0; i < users.Count; i++)
                {
                    // Indices restart at zero in each group, so every call sends UserIDList[0]
                    // upward.
                    parameters.Add(string.Format("UserIDList[{0}]", i), users[i]);
                }

                result.Add(SendGetAndGetResult(url, parameters));
            }



            return result;
        }

        /// <summary>
        /// Inserts one vehicle record per entry on the same endpoint, so the base URL is set once
        /// before the loop. Only failed inserts are added to the result, and they carry no PIN.
        /// </summary>
        internal IEnumerable<IRequestResult> SendVehicleCargaMassaAndGetResult(VehicleAddMultiRequest request, string url)
        {
            IList<IRequestResult> result = new List<IRequestResult>();
            var recordUpdaterRequest = new RestRequest(Method.GET);
            recordUpdaterRequest.AddHeader("Content-Type", "application/json");

            client.BaseUrl = new Uri(url + "cgi-bin/recordUpdater.cgi");

            foreach (var requestData in request.Data)
            {

                recordUpdaterRequest.Parameters.Clear();
                recordUpdaterRequest.AddOrUpdateParameter("action", "insert");
                recordUpdaterRequest.AddOrUpdateParameter("name", "TrafficRedList");               
                // The owner name is limited to 15 characters; a 20-character name is sent as its
                // first 15.
                recordUpdaterRequest.AddOrUpdateParameter("MasterOfCar", (requestData.MasterOfCar.Length>15) ? requestData.MasterOfCar.Substring(0, 15) : requestData.MasterOfCar);
                recordUpdaterRequest.AddOrUpdateParameter("PlateColor", requestData.PlateColor);
                recordUpdaterRequest.AddOrUpdateParameter("VehicleColor", requestData.VehicleColor);
                recordUpdaterRequest.AddOrUpdateParameter("BeginTime", requestData.BeginTime);
                recordUpdaterRequest.AddOrUpdateParameter("CancelTime", requestData.CancelTime);
                recordUpdaterRequest.AddOrUpdateParameter("PlateNumber", requestData.PlateNumber);
                // Every inserted vehicle is given gate-open permission.
                recordUpdaterRequest.AddOrUpdateParameter("AuthorityList.OpenGate", "true");

                response = client.Execute(recordUpdaterRequest);
                if ((short)response.StatusCode != 200)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode});
                }

            }

            return result;
        }
        /// <summary>
        /// For each plate, finds the vehicle record's number, then removes that record. A failed
        /// lookup, a lookup with no record number, or a failed removal adds the reply to the result
        /// and moves on to the next plate.
        /// </summary>
        internal IEnumerable<IRequestResult> SendVehicleDeleteMassaAndGetResult(VehicleDeleteMultiRequest request, string url)
        {
            IList<IRequestResult> result = new List<IRequestResult>();

            var recordRequest = new RestRequest(Method.GET);
            recordRequest.AddHeader("Content-Type", "application/json");

            foreach (var requestData in request.Data)
            {
                // procura recno
                client.BaseUrl = new Uri(url + "cgi-bin/recordFinder.cgi");
                recordRequest.Parameters.Clear();
                recordRequest.AddOrUpdateParameter("action", "find");
                recordRequest.AddOrUpdateParameter("name", "TrafficRedList");
                recordRequest.AddOrUpdateParameter("condition.PlateNumber", requestData.PlateNumber);

                response = client.Execute(recordRequest);

                if ((short)response.StatusCode != 200)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode });
                    continue;
                }

                client.BaseUrl = new Uri(url + "cgi-bin/recordUpdater.cgi");

                // Same RecNo parsing as in SendGetAndGetResult. A 200 response with no match
                // is reported and the plate is skipped.
                var recno = response.Content.Split('\r').Where(l => l.Contains("RecNo")).FirstOrDefault();
                if (recno == null)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode });
                    continue;
                }
                                // Only the first record number found is used, so at most one
                                // record is removed for each plate.
                                recno = recno.Substring(recno.IndexOf("RecNo") + 6);


                // delete
                recordRequest.Parameters.Clear();
                recordRequest.AddOrUpdateParameter("action", "remove");
                recordRequest.AddOrUpdateParameter("name", "TrafficRedList");
                recordRequest.AddOrUpdateParameter("recno", recno);


                response = client.Execute(recordRequest);
                if ((short)response.StatusCode != 200)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode });
                }

            }

            return result;
        }

        /// <summary>
        /// Uses the same find-then-act sequence as the vehicle delete, but the second call updates
        /// the record found, sending the new owner, colors and plate along with its recno.
        /// </summary>
        internal IEnumerable<IRequestResult> SendVehicleUpdateMassaAndGetResult(VehicleUpdateMultiRequest request, string url)
        {
            IList<IRequestResult> result = new List<IRequestResult>();

            var recordRequest = new RestRequest(Method.GET);
            recordRequest.AddHeader("Content-Type", "application/json");

            foreach (var requestData in request.Data)
            {
                // procura recno
                client.BaseUrl = new Uri(url + "cgi-bin/recordFinder.cgi");
                recordRequest.Parameters.Clear();
                recordRequest.AddOrUpdateParameter("action", "find");
                recordRequest.AddOrUpdateParameter("name", "TrafficRedList");
                recordRequest.AddOrUpdateParameter("condition.PlateNumber", requestData.PlateNumber);

                response = client.Execute(recordRequest);

                if ((short)response.StatusCode != 200)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode });
                    continue;
                }

                client.BaseUrl = new Uri(url + "cgi-bin/recordUpdater.cgi");

                var recno = response.Content.Split('\r').Where(l => l.Contains("RecNo")).FirstOrDefault();
                if (recno == null)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode });
                    continue;
                }
                recno = recno.Substring(recno.IndexOf("RecNo") + 6);

                // update
                recordRequest.Parameters.Clear();
                recordRequest.AddOrUpdateParameter("action", "update");
                recordRequest.AddOrUpdateParameter("name", "TrafficRedList");
                recordRequest.AddOrUpdateParameter("MasterOfCar", requestData.MasterOfCar);
                recordRequest.AddOrUpdateParameter("PlateColor", requestData.PlateColor);
                recordRequest.AddOrUpdateParameter("VehicleColor", requestData.VehicleColor);
                recordRequest.AddOrUpdateParameter("PlateNumber", requestData.PlateNumber);
                recordRequest.AddOrUpdateParameter("AuthorityList.OpenGate", "true");
                // The recno from the lookup selects the record to change; only the first match for
                // the plate is updated.
                recordRequest.AddOrUpdateParameter("recno", recno);


                response = client.Execute(recordRequest);
                if ((short)response.StatusCode != 200)
                {
                    result.Add(new RequestResult { Message = response.Content, Code = (short)response.StatusCode });
                }

            }

            return result;
        }
    }
}
