/*
 * Card reader configuration contract with one integer member, independSwipeIntervals.
 */
namespace IntegrationHikvision.Aggregates.Requests.CardReader
{
    public interface IConfigRequest
    { 
        int independSwipeIntervals { get; set; }
    }
}
