/*
 * Concrete user count; userNumber starts at 0, the same as the int default.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public class UserInfoCount : IUserInfoCount
    {
        public int userNumber { get; set; } = 0;
    }
}
