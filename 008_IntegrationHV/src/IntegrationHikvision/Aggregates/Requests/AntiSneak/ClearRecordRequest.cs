/*
 * Data holder with a single string PIN value for a request.
 */
namespace IntegrationHikvision.Aggregates.Requests.AntiSneak
{
    public class ClearRecordRequest : IClearRecordRequest
    {
        public string PIN { get; set; }
    }
}
