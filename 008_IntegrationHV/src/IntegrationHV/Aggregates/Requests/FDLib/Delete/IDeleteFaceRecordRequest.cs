/*
 * Contract for deleting face records through an array of FPID entries, each exposing one string
 * value.
 */
namespace IntegrationHV.Aggregates.Requests.FDLib.Delete
{
    public interface IDeleteFaceRecordRequest
    {
        public IRecordToDelete[] FPID { get; set; }

        public interface IRecordToDelete
        {
            public string value { get; set; }
        }

    }

}
