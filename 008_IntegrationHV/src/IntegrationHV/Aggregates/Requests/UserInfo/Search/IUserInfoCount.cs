/*
 * Contract for a user count held in a single int.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public interface IUserInfoCount
    {
        public int userNumber { get; set; }
    }
}
