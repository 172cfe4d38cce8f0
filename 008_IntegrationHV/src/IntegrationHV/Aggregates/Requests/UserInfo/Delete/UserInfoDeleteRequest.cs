/*
 * Wraps one UserInfoDelCond; the property starts null until a caller sets it.
 */
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Delete
{
    public class UserInfoDeleteRequest : IUserInfoDeleteRequest
    {
        public UserInfoDelCond UserInfoDelCond { get; set; }
    }
}
