/*
 * Face record result contract: the shared status fields plus an FPID string.
 */
using IntegrationHV.Aggregates.Common;

namespace IntegrationHV.Aggregates.Requests.FDLib.Record
{
    public interface IFaceDataRecordResponse : IResponseStatus
    {
        public string FPID { get; set; }
    }
}
