/*
 * Contract for a face search result, extending the shared status with a status string, two match
 * counts and a MatchListItem list.
 */
using IntegrationHV.Aggregates.Common;
using System.Collections.Generic;

namespace IntegrationHV.Aggregates.Requests.FDLib.Search
{
    public interface IFDLibSearchResponse : IResponseStatus
    {
        public string responseStatusStrg { get; set; }
        public int numOfMatches { get; set; }
        public int totalMatches { get; set; }
        public List<MatchListItem> MatchList { get; set; }
    }

}
