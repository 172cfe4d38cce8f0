/*
 * Wraps one UserInfo for IIntegration.UserInfoRecord; the property stays null until a caller sets
 * it.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Record
{
    public class UserInfoRecordRequest : IUserInfoRecordRequest
    {
        public  UserInfo UserInfo { get; set; }
    }
}
