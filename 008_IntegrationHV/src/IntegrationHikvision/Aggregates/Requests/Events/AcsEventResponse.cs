/*
 * Wrapper whose one AcsEvent property holds a GetEventsResponse.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public class AcsEventResponse : IAcsEventResponse
    {
        public GetEventsResponse AcsEvent { get; set; }
    }
}
