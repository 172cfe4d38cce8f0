/*
 * Contract returned by IIntegration.UserInfoGetCount, wrapping one concrete UserInfoCount.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public interface IUserInfoCountResponse
    {
        public UserInfoCount UserInfoCount { get; set; }
    }
}
