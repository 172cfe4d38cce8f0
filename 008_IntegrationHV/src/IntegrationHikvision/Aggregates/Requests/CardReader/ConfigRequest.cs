/*
 * Data holder with one integer independSwipeIntervals setting for a request.
 */
namespace IntegrationHikvision.Aggregates.Requests.CardReader
{
    public class ConfigRequest : IConfigRequest
    {
        public int independSwipeIntervals { get; set; }
    }
}
