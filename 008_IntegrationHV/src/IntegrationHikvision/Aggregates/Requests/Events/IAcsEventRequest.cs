/*
 * Wraps event search conditions under an AcsEventCond property for an access-control event query.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public interface IAcsEventRequest
    {
        IGetEventsRequest AcsEventCond { get; set; }
    }
}
