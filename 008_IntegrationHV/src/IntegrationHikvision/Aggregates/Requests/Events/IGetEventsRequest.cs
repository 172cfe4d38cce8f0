/*
 * Paged event search conditions: search id, result offset, page size, major and minor codes, and
 * string time bounds.
 */
using System.Net.WebSockets;

namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public interface IGetEventsRequest
    {
        string searchId { get; set; }
        int searchResultPosition { get; set; }
        short maxResults { get; set; }
        short major { get; set; }
        short minor { get; set; }
        string startTime { get; set; }
        string endTime { get; set; }
        bool? picEnable { get; set; }
    }
}
