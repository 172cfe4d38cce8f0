/*
 * Turns each operation of the IIntegration contract into ISAPI-style HTTP calls on one device,
 * sent through the static Integrator<T> helpers, where T is the type the response is read into.
 * Most methods build a request body and send a single PUT, POST or GET. The list readers page
 * through results 20 at a time. Face upload runs a fixed chain of steps: resolve the face library
 * ID, search for the person's existing face, delete it if found, then post a multipart record. The
 * class keeps no fields, so every call takes the server descriptor and looks the face library ID
 * up again.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using IntegrationHikvision.Aggregates.Requests.ListeningMode;
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.CargaMassa;
using IntegrationHV.Aggregates.Requests.CardInfo.Delete;
using IntegrationHV.Aggregates.Requests.CardInfo.Record;
using IntegrationHV.Aggregates.Requests.FDLib;
using IntegrationHV.Aggregates.Requests.FDLib.Delete;
using IntegrationHV.Aggregates.Requests.FDLib.GetAll;
using IntegrationHV.Aggregates.Requests.FDLib.Record;
using IntegrationHV.Aggregates.Requests.FDLib.Search;
using IntegrationHV.Aggregates.Requests.UserInfo.Delete;
using IntegrationHV.Aggregates.Requests.UserInfo.Record;
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using IntegrationHV.Infrastructure.Comunication;
using IntegrationHikvision.Aggregates.Requests.Door;
using IntegrationHikvision.Aggregates.Requests.RemoteCheck;
using IntegrationHikvision.Aggregates.Requests.CardReader;
using IntegrationHikvision.Aggregates.Requests.AntiSneak;
using IntegrationHikvision.Aggregates.Requests.Events;

namespace IntegrationHV.EntryPoint
{
    public class IntegrationHV : IIntegration
    {
        /// <summary>
        /// Sends the same delete body as UserInfoDelete and UserInfoDeleteMulti, but with
        /// EmployeeNoList left null instead of filled with employees.
        /// </summary>
        public IResponseStatus UserInfoDeleteALL(IHikVisionData server)
        {
            var data = new UserInfoDeleteRequest
            {
                UserInfoDelCond = new UserInfoDelCond()
                {
                    EmployeeNoList = null
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/UserInfo/Delete?format=json", data);
        }
        public IResponseStatus UserInfoDelete(EmployeeNo employeeToDelete, IHikVisionData server)
        {
            var data = new UserInfoDeleteRequest
            {
                UserInfoDelCond = new UserInfoDelCond()
                {
                    EmployeeNoList = new EmployeeNo[] { employeeToDelete }
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/UserInfo/Delete?format=json", data);
        }

        /// <summary>
        /// The caller's list is copied into an array. An empty list sends an empty EmployeeNoList,
        /// which differs from the null sent by UserInfoDeleteALL.
        /// </summary>
        public IResponseStatus UserInfoDeleteMulti(List<EmployeeNo> employeesToDelete, IHikVisionData server)
        {
            var data = new UserInfoDeleteRequest
            {
                UserInfoDelCond = new UserInfoDelCond()
                {
                    EmployeeNoList = employeesToDelete.ToArray()
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/UserInfo/Delete?format=json", data);
        }

        public IUserInfoSearchResponse UserInfoSearch(IUserInfoSearchRequest request, IHikVisionData server)
        {
            return Integrator<UserInfoSearchResponse>.SendRequestToServerAsPost(server, "ISAPI/AccessControl/UserInfo/Search?format=json", request);
        }

        public IResponseStatus UserInfoRecord(IUserInfoRecordRequest request, IHikVisionData server)
        {
            return Integrator<ResponseStatus>.SendRequestToServerAsPost(server, "ISAPI/AccessControl/UserInfo/Record?format=json", request);
        }

        /// <summary>
        /// Card deletion is keyed by employee number, not card number. The CardInfoDelCond body has
        /// the same shape as the user delete.
        /// </summary>
        public IResponseStatus CardInfoDelete(EmployeeNo cardToDelete, IHikVisionData server)
        {
            var data = new CardInfoDeleteRequest
            {
                CardInfoDelCond = new CardInfoDelCond()
                {
                    EmployeeNoList = new EmployeeNo[] { cardToDelete }
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/CardInfo/Delete?format=json", data);
        }

        public IResponseStatus CardInfoRecord(ICardInfoRecordRequest request, IHikVisionData server)
        {
            return Integrator<ResponseStatus>.SendRequestToServerAsPost(server, "ISAPI/AccessControl/CardInfo/Record?format=json", request);
        }

        /// <summary>
        /// When isStringAPath is true, pathOrBase64 is read as a file path. Otherwise it must be
        /// valid base64, or Convert.FromBase64String throws before any request is sent. Any
        /// statusCode other than 1 from the search or the delete is returned at once, and the
        /// upload is skipped.
        /// </summary>
        public IResponseStatus SendFaceInformation(IFaceDataRecordRequest request, IHikVisionData server, string pathOrBase64, bool isStringAPath)
        {
            // GetFDID may create face libraries on the device. FaceRecordDelete below resolves the
            // FDID again, so one upload can issue several library lookups.
            var FDID = GetFDID(server);
            request.FDID = FDID;
            Image imageFromStream = null;
            Stream imageStream;
            if (isStringAPath)
            {
                // The file is re-encoded in its own RawFormat into memory. The stream is rewound
                // to 0 so the multipart sender reads it from the start.
                imageFromStream = Image.FromFile(pathOrBase64);
                imageStream = new MemoryStream();
                imageFromStream.Save(imageStream, imageFromStream.RawFormat);
                imageStream.Position = 0;
            }
            else
            {
                imageStream = new MemoryStream(Convert.FromBase64String(pathOrBase64))
                {
                    Position = 0
                };
                // In this branch the image object is only needed so that GetMimeType can read its
                // format. The bytes sent are the decoded base64 bytes themselves.
                imageFromStream = Image.FromStream(imageStream);
            }

            // This looks up any face already stored under the same FPID. Only totalMatches is
            // checked, so maxResults here does not limit what happens next.
            var resFaceSearch = FaceRecordSearch(new FDLibSearchRequest
            {
                searchResultPosition = 0,
                maxResults = 30,
                faceLibType = request.faceLibType,
                FDID = FDID,
                FPID = request.FPID
            }, server);

            if (resFaceSearch.statusCode != 1)
            {
                return resFaceSearch;
            }
            else
            {
                if (resFaceSearch.totalMatches > 0)
                {
                    // The FPID is wrapped as an EmployeeNo because FaceRecordDelete takes that
                    // type. The old face is removed before the new one is posted.
                    var employeeToDeleteFace = new EmployeeNo
                    {
                        employeeNo = request.FPID
                    };

                    var resultingDelete = this.FaceRecordDelete(employeeToDeleteFace, server);
                    if (resultingDelete.statusCode != 1)
                    {
                        return resultingDelete;
                    }
                }
            }

            // The part names carry literal quotes. GetMimeType runs here, while the image is still
            // open, which is why the Dispose call comes after this list is built. The stream
            // itself goes into the request.
            var multipartFaceInformation = new List<MultipartDefinition>()
            {
                new MultipartDefinition("\"FaceDataRecord\"", "application/json", request),
                new MultipartDefinition("\"FaceImage\"", GetMimeType(imageFromStream), imageStream)
            };

            imageFromStream.Dispose();
            return Integrator<FaceDataRecordResponse>.SendMultipartRequestToServerAsPost(server, "ISAPI/Intelligent/FDLib/FaceDataRecord?format=json", multipartFaceInformation);
        }

        /// <summary>
        /// Builds a single-entry FPID list from the employee number's string form.
        /// </summary>
        public IResponseStatus FaceRecordDelete(EmployeeNo faceToDelete, IHikVisionData server)
        {
            var data = new DeleteFaceRecordRequest
            {
                FPID = new DeleteFaceRecordRequest.RecordToDelete[] {new DeleteFaceRecordRequest.RecordToDelete{
                    value = faceToDelete.employeeNo.ToString()
                }}
            };
            // The delete goes to the blackFD library whose FDID GetFDID resolves.
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, $"ISAPI/Intelligent/FDLib/FDSearch/Delete?format=json&FDID={GetFDID(server)}&faceLibType=blackFD", data);
        }

        /// <summary>
        /// The total user count is fetched first to size the loop. For example, userNumber 45 gives
        /// Math.Ceiling(2.25) = 3 requests, at positions 0, 20 and 40. A count of 0 sends no search
        /// and returns an empty list.
        /// </summary>
        public IList<Aggregates.Requests.UserInfo.UserInfo> UserInfoGetAll(IHikVisionData server)
        {
            var result = new List<Aggregates.Requests.UserInfo.UserInfo>();
            var count = this.UserInfoGetCount(server);
            for (int i = 0; i < Math.Ceiling(count.UserInfoCount.userNumber / 20D); i++)
            {
                var request = new UserInfoSearchRequest
                {
                    UserInfoSearchCond = new UserInfoSearchCond
                    {
                        searchId = "1",
                        searchResultPosition = (short)(i * 20),
                        maxResults = 20,
                        EmployeeNoList = null
                    }
                };
                // Each page's UserInfo array is appended in request order, so the result follows
                // the device's paging order.
                result.AddRange(Integrator<UserInfoSearchResponse>.SendRequestToServerAsPost(server, "ISAPI/AccessControl/UserInfo/Search?format=json", request).UserInfoSearch.UserInfo.ToList());
            }
            return result;
        }

        /// <summary>
        /// The first page is fetched on its own, and its status decides the rest. "MORE" pages
        /// through totalMatches. "NO MATCH" returns null rather than an empty list. Any other
        /// status keeps only the first page.
        /// </summary>
        public IList<IntegrationHikvision.Aggregates.Requests.Events.InfoList> GetLogs(IHikVisionData server, string dataInicio, string dataFim)
        {
            var result = new List<AcsEventResponse>();
            var firstRequest = new AcsEventRequest
            {
                AcsEventCond = new GetEventsRequest
                {
                    searchId = "1",
                    searchResultPosition = 0,
                    maxResults = 20,
                    major = 0x05,
                    minor = 0x4b,
                    picEnable = false,
                    startTime = dataInicio,
                    endTime = dataFim,
                }
            };

            result.Add(Integrator<AcsEventResponse>.SendRequestToServerAsPost(server, "ISAPI/AccessControl/AcsEvent?format=json", firstRequest));
            if (result[0].AcsEvent.responseStatusStrg == "MORE")
            {
                // The loop starts at 1 because page 0 is already in result. For example,
                // totalMatches 45 gives 3 pages, so positions 20 and 40 are requested here. The
                // same request object is changed in place for each page.
                for (int i = 1; i < Math.Ceiling(result[0].AcsEvent.totalMatches/ (20D)); i++)
                {
                    firstRequest.AcsEventCond.searchResultPosition = i * 20;
                    result.Add(Integrator<AcsEventResponse>.SendRequestToServerAsPost(server, "ISAPI/AccessControl/AcsEvent?format=json", firstRequest));
                }
            }
            else if (result[0].AcsEvent.responseStatusStrg == "NO MATCH")
            {
                return null;
            }
            // All pages' InfoList entries are flattened into one list, in page order.
            return result
                    .SelectMany(r => r.AcsEvent.InfoList).ToList();
        }

        public IList<ResponseStatus> CargaMassa(ICargaMassaRequest request, IHikVisionData server)
        {
            // The FDID is resolved before the bulk send, so the face library exists on the device
            // when the load starts.
            return Integrator<ResponseStatus>.SendCargaMassaToServer(server, request, GetFDID(server));
        }

        public bool SetTime(ISetTimeRequest request, IHikVisionData server)
        {
            return Integrator<ResponseStatus>.SendSetTimeToServer(server, request);
        }

        public bool ConfigListeningMode(IEnableListening_Mode request, IHikVisionData server)
        {
            return Integrator<ResponseStatus>.SendConfigListeningModeToServer(server, request);
        }

        /// <summary>
        /// The network mode depends only on an exact match of request.series with the one series
        /// literal. Any other value, including null, selects ISAPIListen. Capture upload is always
        /// sent as false.
        /// </summary>
        public IResponseStatus EnableRemoteCheck(IHikVisionData server, IEnableDesableRemoteCheck request)
        {
            var data = new
            {
                AcsCfg = new
                {
                    enable = request.enable,
                    network = request.series == "DS-K1T671" ? "PrivateSDK" : "ISAPIListen",
                    uploadCapturePic = false
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/AcsCfg?format=json", data);
        }

        /// <summary>
        /// The shape of the anonymous object is the body that gets sent. It passes the serialNo of
        /// the event being answered along with the decision.
        /// </summary>
        public IResponseStatus SendEventRemoteCheck(IHikVisionData server, ISendEvent request)
        {
            var data = new
            {
                CheckResult = new
                {
                    serialNo = request.serialNo,
                    checkResult = request.checkResult
                }
            };

            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/remoteCheck?format=json", data);
        }

        /// <summary>
        /// The body always sets enable to true, whatever the request holds. Only the swipe interval
        /// comes from the caller, and the path addresses reader 1.
        /// </summary>
        public IResponseStatus SetCardReaderCfg(IHikVisionData server, IConfigRequest request)
        {
            var data = new
            {
                CardReaderCfg = new
                {
                    enable = true,
                    independSwipeIntervals = request.independSwipeIntervals
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/CardReaderCfg/1?format=json", data);
        }

        public IResponseStatus SetAntiSneakCfg(IHikVisionData server, IAntiSneakCfgRequest request)
        {
            var data = new
            {
                AntiSneakCfg = new
                {
                    enable = request.enable
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/AntiSneakCfg?format=json", data);
        }

        /// <summary>
        /// Unlike SetAntiSneakCfg, this one targets the per-reader endpoint for reader 1.
        /// </summary>
        public IResponseStatus CardReaderSetAntiSneakCfg(IHikVisionData server, IAntiSneakCfgRequest request)
        {
            var data = new
            {
                CardReaderAntiSneakCfg = new
                {
                    enable = request.enable
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/CardReaderAntiSneakCfg/1?format=json", data);
        }

        /// <summary>
        /// isClearAll is false and the list holds exactly one entry, so only the record for
        /// request.PIN is cleared.
        /// </summary>
        public IResponseStatus ClearAntiSneakRecord(IHikVisionData server, IClearRecordRequest request)
        {
            var data = new
            {
                AntiSneakCfg = new
                {
                    isClearAll = false,
                    EmployeeNoList = new[] {
                        new {
                            employeeNo = request.PIN
                        }
                    }
                }
            };
            return Integrator<ResponseStatus>.SendRequestToServerAsPut(server, "ISAPI/AccessControl/ClearAntiSneak?format=json", data);
        }

        public bool SetDoorCfg(IHikVisionData server, IDoorConfigRequest request)
        {
            return Integrator<ResponseStatus>.SendDoorConfigToServer(server, request);
        }

        public bool OpenCloseDoor(IOpenCloseDoorRequest request, IHikVisionData server)
        {
            return Integrator<ResponseStatus>.OpenCloseDoorToServer(server, request);
        }

        public bool CheckIfEquipmentIsOff(IHikVisionData server)
        {
            // The empty string is passed as the endpoint argument of CheckIfEquipmentIsOff.
            return Integrator<ResponseStatus>.CheckIfEquipmentIsOff(server, "");
        }

        public IUserInfoCountResponse UserInfoGetCount(IHikVisionData server)
        {
            return Integrator<UserInfoCountResponse>.SendRequestToServerAsGet(server, "ISAPI/AccessControl/UserInfo/Count?format=json");
        }

        /// <summary>
        /// count comes from the caller and sets the page total. For example, 41 gives 3 searches of
        /// 20 in the blackFD library. A count of 0 returns an empty list. Each match then gets its
        /// photo downloaded as a second step.
        /// </summary>
        public List<MatchListItem> FaceRecordSearchGetAll(IHikVisionData server, int count)
        {
            var result = new List<IFDLibSearchResponse>();
            var fdId = GetFDID(server);
            var modelsData = new List<MatchListItem>();
            for (int i = 0; i < Math.Ceiling(count / 20D); i++)
            {
                result.Add(FaceRecordSearch(new FDLibSearchRequest
                {
                    searchResultPosition = (short)(i * 20),
                    maxResults = 20,
                    faceLibType = "blackFD",
                    FDID = fdId,
                    FPID = null
                }, server));
            }

            modelsData = result.SelectMany(m => m.MatchList).ToList();

            foreach (var model in modelsData)
            {
                // The server's RequestURL plus "/" is stripped from faceURL, so the photo is
                // fetched by its relative path. For example, "R/a.jpg" with RequestURL "R" becomes
                // "a.jpg".
                var modelData = Integrator<ResponseStatus>.SendGetPhoto(server, model.faceURL.Replace($"{server.RequestURL}/", ""));
                // The raw response bytes are base64-encoded into modelData, which changes the
                // match items that are returned.
                model.modelData = Convert.ToBase64String(((RestSharp.IRestResponse)modelData).RawBytes);
            }

            return modelsData;
        }

        /// <summary>
        /// This is the single search call shared by the face upload check and the paged listing.
        /// </summary>
        private IFDLibSearchResponse FaceRecordSearch(IFDLibSearchRequest request, IHikVisionData server)
        {
            return Integrator<FDLibSearchResponse>.SendRequestToServerAsPost(server, "ISAPI/Intelligent/FDLib/FDSearch?format=json", request);
        }

        /// <summary>
        /// Get the mime format of the image being sent to the device
        /// </summary>
        private static string GetMimeType(Image image)
        {
            // The image's RawFormat GUID is matched against the installed encoders. A format with
            // no encoder yields "image/unknown".
            var imageFormat = image.RawFormat;
            var format = System.Drawing.Imaging.ImageCodecInfo.GetImageEncoders().FirstOrDefault(x => x.FormatID == imageFormat.Guid);
            return format != null ? format.MimeType : "image/unknown";
        }

        /// <summary>
        /// Get or create and then get the Facial Library ID
        /// </summary>
        private string GetFDID(IHikVisionData server)
        {
            string result;
            // The first library with faceLibType "blackFD" is used. When the device reports
            // statusCode 3 with searchDatabaseElementError, both an infraredFD and a blackFD
            // library are created, and the blackFD one's ID is returned.
            var allFDLib = Integrator<FDLibGetAllResponse>.SendRequestToServerAsGet(server, "ISAPI/Intelligent/FDLib?format=json");
            if (allFDLib.statusCode == 3 && allFDLib.subStatusCode == "searchDatabaseElementError")
            {
                PrepareFDLibContentAndSend<FDLibCreateResponse>("infraredFD", "ISAPI/Intelligent/FDLib?format=json", server, Integrator<FDLibCreateResponse>.SendRequestToServerAsPost);
                result = PrepareFDLibContentAndSend<FDLibCreateResponse>("blackFD", "ISAPI/Intelligent/FDLib?format=json", server, Integrator<FDLibCreateResponse>.SendRequestToServerAsPost).FDID;
            }
            else
            {
                result = allFDLib.FDLib.Where(x => x.faceLibType == "blackFD").Select(x => x.FDID).FirstOrDefault();
            }

            // This covers a device that lists libraries but has no blackFD one, and also a create
            // that returned no FDID. Either way a blackFD library is created and its FDID is used,
            // which may itself be null.
            if (result is null)
            {
                result = PrepareFDLibContentAndSend<FDLibCreateResponse>("blackFD", "ISAPI/Intelligent/FDLib?format=json", server, Integrator<FDLibCreateResponse>.SendRequestToServerAsPost).FDID;
            }
            return result;
        }

        /// <summary>
        /// The send function is passed in, so the same body builder works with any response type T.
        /// In the shown calls it is always a POST that creates a library.
        /// </summary>
        private T PrepareFDLibContentAndSend<T>(string fdLibType, string endpoint, IHikVisionData serverData, Func<IHikVisionData, string, object, T> func)
        {
            var data = new FDLibCreate
            {
                customInfo = "",
                faceLibType = fdLibType,
                name = "PicLib-" + DateTime.Now.ToShortDateString()
            };
            return func.Invoke(serverData, endpoint, data);
        }

        /// <summary>
        /// The file is re-encoded in its own raw format, and both the image and the stream are
        /// disposed by the using blocks before the string is returned.
        /// </summary>
        private string ConvertImageToBase64(string imagePath)
        {
            string base64String = null;
            using (Image image = Image.FromFile(imagePath))
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    image.Save(ms, image.RawFormat);

                    base64String = Convert.ToBase64String(ms.ToArray());
                }

            }
            return base64String;
        }
    }
}
