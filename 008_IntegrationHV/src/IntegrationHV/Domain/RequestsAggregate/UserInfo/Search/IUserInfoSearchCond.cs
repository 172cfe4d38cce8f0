/*
 * Contract for a user search condition, placed in the Domain namespace but using EmployeeNo from
 * Aggregates; position and page size are shorts.
 */
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using System.Diagnostics.CodeAnalysis;

namespace IntegrationHV.Domain.RequestsAggregate.UserInfo.Search
{
    public interface IUserInfoSearchCond
    {
        public string searchId { get; set; }
        public short maxResults { get; set; }
        public EmployeeNo[]? EmployeeNoList { get; set; }
        public short searchResultPosition { get; set; }
    }
}
