/*
 * Contract for an anti-sneak configuration request with a single enable switch.
 */
namespace IntegrationHikvision.Aggregates.Requests.AntiSneak
{
    public interface IAntiSneakCfgRequest
    {
        public bool enable { get; set; }
    }
}
