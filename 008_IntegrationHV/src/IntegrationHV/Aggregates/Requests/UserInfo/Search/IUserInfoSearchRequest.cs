/*
 * Contract taken by IIntegration.UserInfoSearch, wrapping one search condition from the Domain
 * namespace.
 */
using IntegrationHV.Domain.RequestsAggregate.UserInfo.Search;

namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public interface IUserInfoSearchRequest
    {
        public IUserInfoSearchCond UserInfoSearchCond { get; set; }
    }
}
