/*
 * Event search page result: total and returned match counts, a status string and concrete InfoList
 * entries.
 */
using System.Collections.Generic;

namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public interface IGetEventsResponse
    {
        string searchId { get; set; }
        int totalMatches { get; set; }
        string responseStatusStrg { get; set; }
        short numOfMatches { get; set; }
        List<InfoList> InfoList { get; set; }
    }
}
