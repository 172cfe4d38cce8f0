/*
 * Translates access-control operations into HTTP calls to a device's CGI endpoints. Every device
 * call goes through the shared Integrator helpers, which take the ServerData, a CGI path and a
 * query-parameter dictionary. Methods that return IEnumerable<IRequestResult> through yield are
 * lazy: each call is sent only when the caller advances the enumeration. The user-search methods
 * follow a startFind, doFind, stopFind sequence and pass the Token from the first reply to the
 * later calls. Other methods build a one-shot setConfig or action path, sometimes with the values
 * embedded directly in the path string.
 */
using System;
using System.Collections.Generic;
using System.Net;

using MilaVan.Domain.Common;
using MilaVan.Domain.Requests.RequestPersonAdd;
using MilaVan.Domain.Requests.RequestPersonDelete;
using MilaVan.Infrastructure.Comunication;
using MilaVan.Domain.Requests.RequestHolidaysAdd;
using MilaVan.Domain.Requests.RequestScheduleAdd;
using MilaVan.Domain.Requests.RequestLogsGet;
using Newtonsoft.Json;
using System.Collections;
using System.Linq;

using MilaVan.Domain.Requests.RequestVehicleAdd;
using MilaVan.Domain.Requests.RequestVehicleUpdate;
using MilaVan.Domain.Requests.RequestVehicleDelete;
using MilaVan.Domain.Requests.RequestSetSensorStatus;
using MilaVan.Domain.Requests.RequestSetUnlockHoldInterval;

namespace MilaVan.EntryPoint
{
    /// <summary>
    /// Implements IIntegration for one device family. Bulk person and vehicle operations are passed
    /// unchanged to Integrator, while single operations build their CGI parameters here.
    /// </summary>
    public class IntegrationDahua : IIntegration
    {
        /// <summary>
        /// Target for JsonConvert when reading a doFind reply, so the reply's JSON must carry an
        /// Info array. The constructor sets Info to an empty list, so the accumulator in
        /// RequesPeopleGetAllCards can AddRange into it right away.
        /// </summary>
        public class Users
        {
            public Users()
            {
                Info = new List<data>();
            }
            public List<data> Info { get; set; }
        }
        /// <summary>
        /// One entry of the Info array; Newtonsoft binds the UserID and UserName JSON keys to these
        /// properties by name.
        /// </summary>
        public class data
        {
            public string UserID { get; set; }
            public string UserName { get; set; }
        }

        /// <summary>
        /// Lazy sequence of two device results. The card lookup and card removal run when the first
        /// element is requested, and the face removal runs only if the caller asks for the second
        /// element.
        /// </summary>
        public IEnumerable<IRequestResult> RequestPersonDelete(DeleteRequest request, ServerData server)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("action", "find");
            queryParams.Add("name", "AccessControlCard");
            queryParams.Add("condition.UserID", request.Data.UserID);

            // The lookup's Message is passed unchanged as recno to the remove call below, so this
            // step relies on the reply body being the record number.
            var res = Integrator.SendRequestToServerAsGet(server, "cgi-bin/recordFinder.cgi", queryParams);
            queryParams.Clear();
            queryParams.Add("action", "remove");
            queryParams.Add("name", "AccessControlCard");
            queryParams.Add("recno", res.Message);
            yield return Integrator.SendRequestToServerAsGet(server, "cgi-bin/recordUpdater.cgi", queryParams);

            queryParams.Clear();
            queryParams.Add("action", "remove");
            queryParams.Add("UserID", request.Data.UserID);
            yield return Integrator.SendRequestToServerAsGet(server, "cgi-bin/FaceInfoManager.cgi", queryParams);
        }

        public IEnumerable<IRequestResult> RequestPersonAdd(PersonAddRequest request, ServerData server)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("action", "insert");
            queryParams.Add("name", "AccessControlCard");
            // CardName is cut to its first 32 characters. For example, a 40-character name is sent
            // as characters 0 to 31, and a name of 32 characters or fewer is sent whole.
            if (request.Data.UserCard.CardName.Length > 32)
            {
                queryParams.Add("CardName", request.Data.UserCard.CardName.Substring(0, 32));
            }
            else
            {
                queryParams.Add("CardName", request.Data.UserCard.CardName);
            }
            queryParams.Add("CardNo", request.Data.UserCard.CardNo);
            queryParams.Add("UserID", request.Data.UserID);
            queryParams.Add("CardStatus", request.Data.UserCard.CardStatus.ToString());
            queryParams.Add("CardType", request.Data.UserCard.CardType.ToString());
            // The card insert is yielded before the face request is built, so a caller that stops
            // after one element never sends the face data.
            yield return Integrator.SendRequestToServerAsGet(server, "cgi-bin/recordUpdater.cgi", queryParams);

            queryParams.Clear();
            queryParams.Add("action", "add");
            // The body is built by string interpolation. PhotoData goes through
            // JsonConvert.SerializeObject, so it is written as a JSON value with its own quoting,
            // while UserID and UserNamer are placed as-is between literal quotes.
            var jsonPost =
            $@"{{
            
    ""UserID"":""{request.Data.UserID}"",
            
    ""Info"":{{
            
        ""UserName"":""{request.Data.PersonInfo.UserNamer}"",
            
        ""PhotoData"":{JsonConvert.SerializeObject(request.Data.PersonInfo.PhotoData)}
            
    }}
            
}}";
            yield return Integrator.SendRequestToServerAsPost(server, "cgi-bin/FaceInfoManager.cgi", queryParams, jsonPost);

        }

        /// <summary>
        /// Sends removeAll to AccessUser.cgi and then to AccessFace.cgi, each only as the caller
        /// enumerates.
        /// </summary>
        public IEnumerable<IRequestResult> RequestPeopleDelete(ServerData server)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("action", "removeAll");
            yield return Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessUser.cgi", queryParams);
            queryParams.Clear();
            queryParams.Add("action", "removeAll");
            yield return Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessFace.cgi", queryParams);
        }

        /// <summary>
        /// Reads every user in pages. startFind returns Token, Caps (the page size) and Total. Each
        /// doFind uses Offset = cont and Count = Caps, except that the last page is cut down to the
        /// remaining total. Example with Caps 100 and Total 250: offsets 0, 100 and 200 are
        /// requested, and the third uses Count 50. stopFind is then sent with the same Token.
        /// </summary>
        public Users RequesPeopleGetAllCards(ServerData server)
        {
            var queryParams = new Dictionary<string, string>();

            queryParams.Add("action", "startFind");
            dynamic startFindResponse = JsonConvert.DeserializeObject(Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessUser.cgi", queryParams).Message);
            var session = (string)startFindResponse.Token;
            var records = (string)startFindResponse.Caps;
            var total = (int?)startFindResponse.Total;
            queryParams.Clear();
            queryParams.Add("action", "doFind");
            queryParams.Add("Token", session);
            queryParams.Add("Offset", "0");
            queryParams.Add("Count", records);
            var lista_resultado = new Users();
            int cont = 0;
            // A null or zero Total skips all doFind calls, but stopFind is still sent and an empty
            // Users is returned.
            while (total != null && total > 0)
            {
                if (total < int.Parse(records))
                {
                    queryParams["Count"] = $"{total}";
                }
                queryParams["Offset"] = $"{cont}";
                lista_resultado.Info.AddRange(JsonConvert.DeserializeObject<Users>(Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessUser.cgi", queryParams).Message).Info);
                cont += int.Parse(records);
                total -= int.Parse(records);
            }
            queryParams.Clear();
            queryParams.Add("action", "stopFind");
            queryParams.Add("Token", session);
            Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessUser.cgi", queryParams);
            return lista_resultado;
        }

        /// <summary>
        /// Sends the local clock to the device as setCurrentTime. The date part uses unpadded Year,
        /// Month and Day values, and the time comes from an "HHmmss" string split into three
        /// two-digit parts, joined as "hh:mm:ss" after an encoded space (%20).
        /// </summary>
        public IRequestResult RequestSetTime(ServerData server)
        {
            var queryParams = new Dictionary<string, string>();
            var dataPd = DateTime.Now;
            var data = DateTime.Now.ToString("HHmmss");
            var date = $"{dataPd.Year}-{dataPd.Month}-{dataPd.Day}%20{data.Substring(0, 2)}:{data.Substring(2, 2)}:{data.Substring(4, 2)}";
            var path = $"{"cgi-bin/global.cgi"}?action=setCurrentTime&time={date}";
            return Integrator.SendRequestToServerAsGet(server, path, queryParams);
        }

        /// <summary>
        /// Delegates the reachability check to Integrator, using global.cgi as the probe path.
        /// </summary>
        public bool CheckIfEquipmentIsOff(ServerData server)
        {
            return Integrator.CheckIfEquipmentIsOff(server, "cgi-bin/global.cgi");
        }

        /// <summary>
        /// Bulk add is handled entirely by Integrator.SendCargaMassaToServer.
        /// </summary>
        public IEnumerable<IRequestResult> RequestPersonAddMulti(Domain.Requests.RequestPersonAdd.PersonAddMultiRequest request, ServerData server)
        {
            return Integrator.SendCargaMassaToServer(request, server);
        }

        /// <summary>
        /// Bulk delete uses Integrator with AccessUser.cgi as the endpoint.
        /// </summary>
        public IEnumerable<IRequestResult> RequestPersonDeleteMulti(Domain.Requests.RequestPersonDelete.DeleteMultiRequest request, ServerData server)
        {
            return Integrator.SendDeleteMassaToServer(request, server, "cgi-bin/AccessUser.cgi");
        }

        public IEnumerable<IRequestResult> RequestVehicleAddMulti(VehicleAddMultiRequest request, ServerData server)
        {
            return Integrator.SendVehicleCargaMassaToServer(request, server);
        }

        public IEnumerable<IRequestResult> RequestVehicleDeleteMulti(VehicleDeleteMultiRequest request, ServerData server)
        {
            return Integrator.SendVehicleDeleteMassaToServer(request, server);
        }
        public IEnumerable<IRequestResult> RequestVehicleUpdateMulti(VehicleUpdateMultiRequest request, ServerData server)
        {
            return Integrator.SendVehicleUpdateMassaToServer(request, server);
        }

        /// <summary>
        /// Writes one weekly schedule into slot index. Rows 0 to 6 of TimeSchedule take the flags
        /// Domingo through Sabado in that order. A flag equal to 1 writes "1 " plus the window, and
        /// any other value writes the disabled entry "0 00:00:00-00:00:00".
        /// </summary>
        public IRequestResult RequestScheduleAdd(ScheduleAddRequest request, ServerData server, int index)
        {
            var queryParams = new Dictionary<string, string>();
            // HoraInicial and HoraFinal are expected as four digits. For example, "0800" and
            // "1800" become "08:00:00-18:00:00". A string shorter than two characters makes Insert
            // throw.
            var horarioModelo = $"{request.HoraInicial.Insert(2, ":")}:00-{request.HoraFinal.Insert(2, ":")}:00";
            queryParams.Add($"AccessTimeSchedule[{index}].Enable", "true");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[0][0]", request.Domingo == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[1][0]", request.Segunda == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[2][0]", request.Terca == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[3][0]", request.Quarta == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[4][0]", request.Quinta == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[5][0]", request.Sexta == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");
            queryParams.Add($"AccessTimeSchedule[{index}].TimeSchedule[6][0]", request.Sabado == 1 ? "1 " + horarioModelo : "0 00:00:00-00:00:00");

            var path = $"{"cgi-bin/configManager.cgi"}?action=setConfig";
            return Integrator.SendRequestToServerAsGet(server, path, queryParams);
        }

        /// <summary>
        /// Writes every holiday into SpecialDayGroup[0] under the fixed name "TConnect", using one
        /// Days[i] entry per list item. An empty list sends only Enable and Name.
        /// </summary>
        public IRequestResult RequestHolidayAdd(HolidayAddRequest request, ServerData server)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("SpecialDayGroup[0].Enable", "true");
            queryParams.Add("SpecialDayGroup[0].Name", "TConnect");
            for (int i = 0; i < request.holidays.Count; i++)
            {
                queryParams.Add($"SpecialDayGroup[0].Days[{i}].SpecialDayName", request.holidays[i].name);
                // The date string gets dashes at positions 4 and 7. For example, "11112233"
                // becomes "1111-22-33", and each day spans 00:00:00 to 23:59:59.
                queryParams.Add($"SpecialDayGroup[0].Days[{i}].StartTime", request.holidays[i].date.Insert(4, "-").Insert(7, "-") + " 00:00:00");
                queryParams.Add($"SpecialDayGroup[0].Days[{i}].EndTime", request.holidays[i].date.Insert(4, "-").Insert(7, "-") + " 23:59:59");
            }
            var path = $"{"cgi-bin/configManager.cgi"}?action=setConfig";
            return Integrator.SendRequestToServerAsGet(server, path, queryParams);
        }

        /// <summary>
        /// StartTime and EndTime are forwarded exactly as given in the request, alongside the find
        /// action and record name fixed in the path.
        /// </summary>
        public IRequestResult RequestLogsGet(LogsGetRequest request, ServerData server)
        {
            var queryParams = new Dictionary<string, string>()
            {
                {"StartTime",request.StartTime },
                {"EndTime",request.EndTime }
            };
            var path = $"{"cgi-bin/recordFinder.cgi"}?action=find&name=AccessControlCardRec";
            return Integrator.SendRequestToServerAsGet(server, path, queryParams);
        }

        /// <summary>
        /// Opens a search only to read its Total, then sends stopFind with the returned Token
        /// without fetching any records.
        /// </summary>
        public long RequestPeopleCount(ServerData server)
        {
            var queryParams = new Dictionary<string, string>();

            queryParams.Add("action", "startFind");
            dynamic startFindResponse = JsonConvert.DeserializeObject(Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessUser.cgi", queryParams).Message);
            var session = (string)startFindResponse!.Token;
            var total = (long)startFindResponse.Total;
            queryParams.Clear();
            queryParams.Add("action", "stopFind");
            queryParams.Add("Token", session);
            Integrator.SendRequestToServerAsGet(server, "cgi-bin/AccessUser.cgi", queryParams);
            return total;
        }

        /// <summary>
        /// Maps the Enable boolean to the literal strings "true" or "false" for
        /// AccessControl[0].SensorEnable.
        /// </summary>
        public IRequestResult RequestSetSensorStatus(SetSensorStatusRequest request, ServerData server)
        {
            var queryParams = new Dictionary<string, string>();
            queryParams.Add("AccessControl[0].SensorEnable", request.Enable ? "true" : "false");
            var path = $"{"cgi-bin/configManager.cgi"}?action=setConfig";
            return Integrator.SendRequestToServerAsGet(server, path, queryParams);
        }

        public IRequestResult RequestSetUnlockHoldInterval(SetUnlockHoldInterval request, ServerData server)
        {
            // Seconds is written straight into the path, and the parameter dictionary is left
            // empty.
            var path = $"{"cgi-bin/configManager.cgi"}?action=setConfig&AccessControl[0].UnlockHoldInterval={request.Seconds}";
            return Integrator.SendRequestToServerAsGet(server, path, new Dictionary<string, string>());
        }

        public IRequestResult RequestCloseDoor(ServerData server)
        {
            // Both door commands target channel 1. Opening additionally sends Type=Remote.
            var path = $"{"cgi-bin/accessControl.cgi"}?action=closeDoor&channel=1";
            return Integrator.SendRequestToServerAsGet(server, path, new Dictionary<string, string>());
        }

        public IRequestResult RequestOpenDoor(ServerData server)
        {
            var path = $"{"cgi-bin/accessControl.cgi"}?action=openDoor&channel=1&Type=Remote";
            return Integrator.SendRequestToServerAsGet(server, path, new Dictionary<string, string>());
        }

        public IRequestResult RequestDoorState(ServerData server)
        {
            // Sets AccessControl[0].State to Normal through setConfig rather than reading any
            // state.
            var path = $"{"cgi-bin/configManager.cgi"}?action=setConfig&AccessControl[0].State=Normal";
            return Integrator.SendRequestToServerAsGet(server, path, new Dictionary<string, string>());
        }

        /// <summary>
        /// Unlike the yield-based methods, this one sends both requests immediately and returns
        /// them as a filled list.
        /// </summary>
        public IEnumerable<IRequestResult> RequestConfigOnlineMode(ServerData server, string servidorTratarEventos)
        {
            var lista = new List<IRequestResult>();

            var queryParams = new Dictionary<string, string>();
            // Points picture upload at the given event server on fixed port 16000. The upload path
            // carries this device's RequestURL as the ip parameter of the event callback.
            queryParams.Add("PictureHttpUpload.UploadServerList[0].Address", servidorTratarEventos);
            queryParams.Add("PictureHttpUpload.UploadServerList[0].Port", "16000");
            queryParams.Add("PictureHttpUpload.UploadServerList[0].Uploadpath", $"/Eventos/TratarEventosDahua?ip={server.RequestURL}");
            var path = $"{"cgi-bin/configManager.cgi"}?action=setConfig&PictureHttpUpload.Enable=true";
            lista.Add(Integrator.SendRequestToServerAsGet(server, path, queryParams));

            queryParams.Clear();
            // Device mode and keep-alive settings, including the keep-alive callback path, are all
            // fixed literals inside the path, with an empty parameter dictionary.
            path = $"{"cgi-bin/configManager.cgi"}?action=setConfig&Intelbras_ModeCfg.DeviceMode=2&Intelbras_ModeCfg.KeepAlive.Enable=true&Intelbras_ModeCfg.KeepAlive.Interval=120&Intelbras_ModeCfg.KeepAlive.Path=/Eventos/KeepAliveDahua&Intelbras_ModeCfg.KeepAlive.TimeOut=2000&Intelbras_ModeCfg.RemoteCheckTimeout=5";
            lista.Add(Integrator.SendRequestToServerAsGet(server, path, queryParams));
            return lista;
        }
        /// <summary>
        /// Requests face photos in batches of at most ten IDs. For example, 23 IDs give batches of
        /// 10, 10 and 3. The caller's ids list is consumed in place and is empty on return.
        /// </summary>
        public object RequestGetFotos(ServerData server, List<string> ids)
        {
            var lista = new List<object>();
            var queryParams = new Dictionary<string, string>();
            var path = $"{"cgi-bin/AccessFace.cgi"}?action=list";
            while (ids.Count != 0)
            {
                var list = ids.Take(ids.Count > 9 ? 10 : ids.Count).ToList();
                for (int i = 0; i < list.Count; i++)
                {
                    queryParams.Add($"UserIDList[{i}]", list[i]);
                }
                var resultado = Integrator.SendRequestToServerAsGet(server, path, queryParams);
                // A batch whose reply code is not 200 adds nothing, but its IDs are still removed
                // below, so the loop always moves on.
                if (resultado.Code == 200)
                {
                    // The reply is read as pairs of lines: the first holds the text after
                    // "PhotoData[0]=", the second holds the user ID after '=' with any '\r'
                    // removed. Pairs are taken until one line is left, which is the piece after
                    // the final newline.
                    var lines = resultado.Message.Split('\n').ToList();
                    while (lines.Count != 1)
                    {
                        var newlist = lines.Take(2).ToList();
                        var photo = newlist[0].Split("PhotoData[0]=")[1];
                        var UserId = newlist[1].Split('=')[1].Replace("\r", "");
                        lista.Add(new { UserId, PhotoData = photo });
                        lines.RemoveRange(0, 2);
                    }
                }
                ids.RemoveRange(0, ids.Count > 9 ? 10 : ids.Count);
                queryParams.Clear();
            }
            return lista;
        }
        /// <summary>
        /// Looks up the card record whose CardNo matches and returns its user ID as text. A non-OK
        /// status, an empty body, a body with no "UserID" line, or any exception all return null.
        /// </summary>
        public string? RequestFindUserByCardNo(string cardNoHex, ServerData server)
        {
            try
            {
                var queryParams = new Dictionary<string, string>();
                queryParams.Add("action", "find");
                queryParams.Add("name", "AccessControlCard");
                queryParams.Add("condition.CardNo", cardNoHex);

                var result = Integrator.SendRequestToServerAsGet(server, "cgi-bin/recordFinder.cgi", queryParams);

                if (result.Code != (int)HttpStatusCode.OK || string.IsNullOrEmpty(result.Message))
                    return null;

                // Exemplo de resposta:
                // records[0].UserID=13
                // Extrai o UserID da resposta
                var linha = result.Message.Split('\r')
                                      .Where(l => l.Contains("UserID"))
                                      .FirstOrDefault();

                if (linha == null)
                    return null;

                // The 7 skips the characters "UserID=". For example, "records[0].UserID=13" yields
                // "13", and any leftover newline is stripped after trimming.
                var userId = linha.Substring(linha.IndexOf("UserID") + 7).Trim().Replace("\n", "");
                return userId;
            }
            catch
            {
                return null;
            }
        }
    }
}
