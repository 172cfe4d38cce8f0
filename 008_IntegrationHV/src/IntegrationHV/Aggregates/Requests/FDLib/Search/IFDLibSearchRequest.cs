/*
 * Contract for a face search: searchResultPosition and maxResults pick a window, and faceLibType,
 * FDID and FPID narrow it.
 */
namespace IntegrationHV.Aggregates.Requests.FDLib.Search
{
    public interface IFDLibSearchRequest
    {
        public int searchResultPosition { get; set; }
        public int maxResults { get; set; }
        public string faceLibType { get; set; }
        public string FDID { get; set; }
        public string FPID { get; set; }
    }
}
