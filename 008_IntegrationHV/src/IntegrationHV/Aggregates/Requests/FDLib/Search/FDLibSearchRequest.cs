namespace IntegrationHV.Aggregates.Requests.FDLib.Search
{
    public class FDLibSearchRequest : IFDLibSearchRequest
    {
        public int searchResultPosition { get; set; }
        public int maxResults { get; set; }
        public string faceLibType { get; set; }
        public string FDID { get; set; }
        public string FPID { get; set; }
    }
}
