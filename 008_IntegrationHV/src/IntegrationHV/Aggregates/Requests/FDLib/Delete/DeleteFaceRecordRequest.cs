/*
 * Face record delete body: FPID is an array of entries, each holding one id in value, typed by the
 * nested interface.
 */
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.FDLib.Delete
{
    public class DeleteFaceRecordRequest : IDeleteFaceRecordRequest
    {
        public IDeleteFaceRecordRequest.IRecordToDelete[] FPID { get; set; }


        public class RecordToDelete : IDeleteFaceRecordRequest.IRecordToDelete
        {
            public string value { get; set; }
        }
    }

}
