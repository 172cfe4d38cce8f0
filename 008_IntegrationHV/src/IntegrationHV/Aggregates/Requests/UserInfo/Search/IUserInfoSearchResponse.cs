/*
 * Contract returned by IIntegration.UserInfoSearch, wrapping one concrete UserInfoSearch.
 */
using IntegrationHV.Aggregates.Common;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public interface IUserInfoSearchResponse
    {
        public UserInfoSearch UserInfoSearch { get; set; }
    }
}
