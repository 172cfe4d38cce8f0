/*
 * One face search match; FDLibSearchResponse.MatchList holds these, and
 * IIntegration.FaceRecordSearchGetAll returns a list of them.
 */
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.FDLib.Search
{
    public class MatchListItem : IMatchListItem
    {
        public string FPID { get; set; }
        public string faceURL { get; set; }
        public string modelData { get; set; }
    }
}
