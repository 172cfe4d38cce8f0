/*
 * Contract for a user delete condition listing employee numbers; the array may be null.
 */
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using System.Diagnostics.CodeAnalysis;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Delete
{
    public interface IUserInfoDelCond
    {
        public EmployeeNo[]? EmployeeNoList { get; set; }
    }
}
