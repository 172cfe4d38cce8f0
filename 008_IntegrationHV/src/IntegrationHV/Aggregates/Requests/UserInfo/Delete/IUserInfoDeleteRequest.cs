/*
 * Contract wrapping a concrete UserInfoDelCond, not its interface, for user deletes.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo.Delete
{
    public interface IUserInfoDeleteRequest
    {
        public UserInfoDelCond UserInfoDelCond { get; set; }
    }
}
