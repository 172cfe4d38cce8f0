namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public class UserInfoSearch : IUserInfoSearch
    {
        public int numOfMatches { get; set; }
        public string responseStatusStrg { get; set; }
        public string searchID { get; set; }
        public int totalMatches { get; set; }
        public UserInfo[] UserInfo { get; set; }
    }
}
