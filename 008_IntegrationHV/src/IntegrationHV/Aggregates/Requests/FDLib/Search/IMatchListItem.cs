/*
 * Contract for one face search match: its FPID, a faceURL and modelData, all strings.
 */
using IntegrationHV.Aggregates.Requests.UserInfo.Search;

namespace IntegrationHV.Aggregates.Requests.FDLib.Search
{
    public interface IMatchListItem
    {
        public string FPID { get; set; }
        public string faceURL { get; set; }
        public string modelData { get; set; }
    }
}
