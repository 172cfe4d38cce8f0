/*
 * Data holder with one boolean enable flag for a request.
 */
namespace IntegrationHikvision.Aggregates.Requests.AntiSneak
{
    public class AntiSneakCfgRequest : IAntiSneakCfgRequest
    {
        public bool enable { get; set; }
    }
}
