/*
 * Face search result: ResponseStatus plus a status string, numOfMatches and totalMatches counts,
 * and MatchList entries.
 */
using IntegrationHV.Aggregates.Common;
using Newtonsoft.Json;
using System.Collections.Generic;


namespace IntegrationHV.Aggregates.Requests.FDLib.Search
{
    public class FDLibSearchResponse : ResponseStatus, IFDLibSearchResponse
    {
        public string responseStatusStrg { get; set; }
        public int numOfMatches { get; set; }
        public int totalMatches { get; set; }
        public List<MatchListItem> MatchList { get; set; }
    }
}
