/*
 * Event search reply: search id, total and returned match counts, a status string and the entries.
 */
using System.Collections.Generic;

namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public class GetEventsResponse : IGetEventsResponse
    {
        public string searchId { get; set; }
        public int totalMatches { get; set; }
        public string responseStatusStrg { get; set; }
        public short numOfMatches { get; set; }
        public List<InfoList> InfoList { get; set; }

    }
}
