/*
 * Its Open flag picks "open" or "close" in the door command XML.
 */
namespace IntegrationHikvision.Aggregates.Requests.Door
{
    public class OpenCloseDoorRequest : IOpenCloseDoorRequest
    {
        public bool Open { get; set; }
    }
}
