/*
 * Contract for a request that clears anti-sneak records, holding one PIN string.
 */
namespace IntegrationHikvision.Aggregates.Requests.AntiSneak
{
    public interface IClearRecordRequest
    {
        string PIN { get; set; }
    }
}
