/*
 * User search condition: a searchId, a window given by searchResultPosition and maxResults, both
 * shorts starting at 0, and a nullable employee number filter.
 */
using IntegrationHV.Domain.RequestsAggregate.UserInfo.Search;
using System.Diagnostics.CodeAnalysis;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public class UserInfoSearchCond :IUserInfoSearchCond
    {
        public string searchId { get; set; }
        public short searchResultPosition { get; set; } = 0;
        public short maxResults { get; set; } = 0;
        public EmployeeNo[]? EmployeeNoList { get; set; }
    }
}
