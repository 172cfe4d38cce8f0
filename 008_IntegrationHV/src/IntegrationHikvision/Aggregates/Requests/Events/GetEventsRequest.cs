/*
 * Event search conditions: search id, result position and count, major and minor codes, and start
 * and end times as strings.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public class GetEventsRequest : IGetEventsRequest
    {
        public string searchId { get; set; }
        public int searchResultPosition { get; set; }
        public short maxResults { get; set; }
        public short major { get; set; }
        public short minor { get; set; }
        public string startTime { get; set; }
        public string endTime { get; set; }
        /// <summary>
        /// Nullable, so JSON written with null values ignored leaves it out.
        /// </summary>
        public bool? picEnable { get; set; }
        
    }
}
