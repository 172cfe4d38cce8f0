/*
 * Concrete argument for IIntegration.UserInfoSearch; it holds the condition through its interface,
 * so any IUserInfoSearchCond fits.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;
using IntegrationHV.Domain.RequestsAggregate.UserInfo.Search;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public class UserInfoSearchRequest : IUserInfoSearchRequest
    {
        public IUserInfoSearchCond UserInfoSearchCond { get; set; }
    }
}
