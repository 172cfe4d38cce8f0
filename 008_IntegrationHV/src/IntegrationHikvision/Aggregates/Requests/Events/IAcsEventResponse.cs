/*
 * Wraps the concrete GetEventsResponse class, not the IGetEventsResponse interface, under an
 * AcsEvent property.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public interface IAcsEventResponse
    {
        GetEventsResponse AcsEvent { get; set; }
    }
}
