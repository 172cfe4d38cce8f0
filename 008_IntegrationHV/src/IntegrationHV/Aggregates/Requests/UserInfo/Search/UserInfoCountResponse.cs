/*
 * Concrete result of IIntegration.UserInfoGetCount; UserInfoCount starts null, so the wrapper may
 * be empty until it is filled.
 */
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public class UserInfoCountResponse : IUserInfoCountResponse
    {
        public UserInfoCount UserInfoCount { get; set; }
    }
}
