/*
 * Door plan entry defaulting to door 1 and an empty template number; UserInfo.AddRightPlan appends
 * these.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.UserInfo
{
    public class RightPlan : IRightPlan
    {
        public  short doorNo { get; set; } = 1;
        public  string planTemplateNo { get; set; } = string.Empty;
    }
}
