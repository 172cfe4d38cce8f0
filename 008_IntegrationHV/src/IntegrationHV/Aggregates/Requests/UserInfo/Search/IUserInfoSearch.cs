/*
 * Contract for one page of user search results: two counts, a status string, the searchID and the
 * UserInfo array.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public interface IUserInfoSearch
    {
        public int numOfMatches { get; set; }
        public string responseStatusStrg { get; set; }
        public string searchID { get; set; }
        public int totalMatches { get; set; }
        public UserInfo[] UserInfo { get; set; }
    }
}
