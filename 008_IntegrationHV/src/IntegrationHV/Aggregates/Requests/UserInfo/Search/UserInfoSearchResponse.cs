/*
 * Internal concrete IUserInfoSearchResponse holding one UserInfoSearch page, which starts null
 * until set.
 */
using IntegrationHV.Aggregates.Common;
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    internal class UserInfoSearchResponse : IUserInfoSearchResponse
    {
        public UserInfoSearch UserInfoSearch { get; set; }
    }
}
