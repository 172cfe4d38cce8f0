/*
 * Public entry contract for the integration. Every one of its calls receives the target through an
 * IHikVisionData server argument. Operations cover users, cards, face records, batch loading, the
 * clock, doors, listening mode, remote checks, logs, card readers and anti-sneak settings. Most
 * return IResponseStatus; a few return bool or lists, and the user search and count calls return
 * their own response types.
 */
using IntegrationHikvision.Aggregates.Requests.AntiSneak;
using IntegrationHikvision.Aggregates.Requests.CardReader;
using IntegrationHikvision.Aggregates.Requests.Door;
using IntegrationHikvision.Aggregates.Requests.ListeningMode;
using IntegrationHikvision.Aggregates.Requests.RemoteCheck;
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.CardInfo.Record;
using IntegrationHV.Aggregates.Requests.CargaMassa;
using IntegrationHV.Aggregates.Requests.FDLib.Record;
using IntegrationHV.Aggregates.Requests.UserInfo;
using IntegrationHV.Aggregates.Requests.UserInfo.Record;
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using IntegrationHV.Domain.RequestsAggregate.UserInfo.Search;
using System.Collections.Generic;

namespace IntegrationHV.EntryPoint
{
    public interface IIntegration
    {
        /// <summary>
        /// UserInfoDelete, CardInfoDelete and FaceRecordDelete each name their target by one
        /// EmployeeNo; several users go through UserInfoDeleteMulti and all of them through
        /// UserInfoDeleteALL.
        /// </summary>
        IResponseStatus UserInfoDelete(EmployeeNo request, IHikVisionData server);
        IUserInfoSearchResponse UserInfoSearch(IUserInfoSearchRequest request, IHikVisionData server);
        IResponseStatus UserInfoRecord(IUserInfoRecordRequest request, IHikVisionData server);
        IResponseStatus CardInfoDelete(EmployeeNo request, IHikVisionData server);
        IResponseStatus CardInfoRecord(ICardInfoRecordRequest request, IHikVisionData server);
        /// <summary>
        /// isStringAPath tells the implementation whether pathOrBase64 holds a file path or Base64
        /// text.
        /// </summary>
        IResponseStatus SendFaceInformation(IFaceDataRecordRequest request, IHikVisionData server, string pathOrBase64, bool isStringAPath);
        IResponseStatus FaceRecordDelete(EmployeeNo request, IHikVisionData server);
        /// <summary>
        /// Returns concrete UserInfo objects, unlike the interface-typed search response of
        /// UserInfoSearch.
        /// </summary>
        IList<UserInfo> UserInfoGetAll(IHikVisionData server);
        IResponseStatus UserInfoDeleteALL(IHikVisionData server);
        /// <summary>
        /// Takes the whole batch in one call and returns a list of ResponseStatus results instead
        /// of a single status.
        /// </summary>
        IList<ResponseStatus> CargaMassa(ICargaMassaRequest request, IHikVisionData server);
        IResponseStatus UserInfoDeleteMulti(List<EmployeeNo> employeesToDelete, IHikVisionData server);
        /// <summary>
        /// SetTime, ConfigListeningMode, CheckIfEquipmentIsOff and OpenCloseDoor return only a
        /// bool, so callers get no error code or message from them.
        /// </summary>
        bool SetTime(ISetTimeRequest request, IHikVisionData server);
        bool ConfigListeningMode(IEnableListening_Mode request, IHikVisionData server);
        /// <summary>
        /// EnableRemoteCheck, SendEventRemoteCheck and the card reader and anti-sneak calls take
        /// server first and the request second, the reverse of most other methods.
        /// </summary>
        IResponseStatus EnableRemoteCheck(IHikVisionData server, IEnableDesableRemoteCheck request);
        bool CheckIfEquipmentIsOff(IHikVisionData server);
        IUserInfoCountResponse UserInfoGetCount(IHikVisionData server);
        /// <summary>
        /// The return type is spelled with global:: so it names the MatchListItem in this
        /// assembly's Aggregates namespace.
        /// </summary>
        List<global::IntegrationHV.Aggregates.Requests.FDLib.Search.MatchListItem> FaceRecordSearchGetAll(IHikVisionData server, int count);
        IResponseStatus SendEventRemoteCheck(IHikVisionData server, ISendEvent request);
        bool OpenCloseDoor(IOpenCloseDoorRequest request, IHikVisionData server);
        /// <summary>
        /// dataInicio and dataFim are plain strings, so this contract parses neither date and does
        /// not check their order.
        /// </summary>
        IList<IntegrationHikvision.Aggregates.Requests.Events.InfoList> GetLogs(IHikVisionData server, string dataInicio, string dataFim);
        IResponseStatus SetCardReaderCfg(IHikVisionData server, IConfigRequest request);
        /// <summary>
        /// SetAntiSneakCfg and CardReaderSetAntiSneakCfg take the same IAntiSneakCfgRequest type,
        /// so only the method called tells the two apart.
        /// </summary>
        IResponseStatus SetAntiSneakCfg(IHikVisionData server, IAntiSneakCfgRequest request);
        IResponseStatus CardReaderSetAntiSneakCfg(IHikVisionData server, IAntiSneakCfgRequest request);
        public IResponseStatus ClearAntiSneakRecord(IHikVisionData server, IClearRecordRequest request);
    }
}
