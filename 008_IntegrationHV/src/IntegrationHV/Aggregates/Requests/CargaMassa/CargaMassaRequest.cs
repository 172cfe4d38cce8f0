/*
 * Batch input for IIntegration.CargaMassa: a list of PessoaData, each bundling optional user, card
 * and face requests with a FotoBase64 string.
 */
using IntegrationHV.Aggregates.Requests.CardInfo.Record;
using IntegrationHV.Aggregates.Requests.FDLib.Record;
using IntegrationHV.Aggregates.Requests.UserInfo.Record;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace IntegrationHV.Aggregates.Requests.CargaMassa
{
    public class CargaMassaRequest : ICargaMassaRequest
    {
        public IList<PessoaData> pessoas { get; set; }

    }
    public class PessoaData
    {
        /// <summary>
        /// Each of the three requests is nullable, so a person can carry only some of the parts.
        /// </summary>
        public IUserInfoRecordRequest? UserInfo { get; set; }
        public ICardInfoRecordRequest? CardInfo { get; set; }
        public IFaceDataRecordRequest? FaceInfo { get; set; }
        public string FotoBase64 { get; set; }
    }
}
