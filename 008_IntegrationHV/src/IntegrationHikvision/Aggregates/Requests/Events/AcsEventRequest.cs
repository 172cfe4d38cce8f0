/*
 * Wrapper whose one AcsEventCond property holds the event search conditions.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public class AcsEventRequest : IAcsEventRequest
    {
        public IGetEventsRequest AcsEventCond { get; set; }
    }
}
