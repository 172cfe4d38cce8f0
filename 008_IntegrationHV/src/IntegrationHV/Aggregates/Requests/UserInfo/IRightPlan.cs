/*
 * Contract pairing a short door number with a plan template number string.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo
{
    public interface IRightPlan
    {
        public short doorNo { get; set; }
        public string planTemplateNo { get; set; }
    }
}
