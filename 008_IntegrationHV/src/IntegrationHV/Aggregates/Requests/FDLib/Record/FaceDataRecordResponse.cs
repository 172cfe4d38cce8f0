/*
 * Face record result: ResponseStatus plus an FPID string, satisfying IFaceDataRecordResponse.
 */
using IntegrationHV.Aggregates.Common;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.FDLib.Record
{
    public class FaceDataRecordResponse : ResponseStatus, IFaceDataRecordResponse
    {
        public string FPID { get; set; }
    }
}
