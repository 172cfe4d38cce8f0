/*
 * Starts with a one-element array holding an empty EmployeeNo, so index 0 can be set directly.
 */
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using System.Diagnostics.CodeAnalysis;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Delete
{
    public class UserInfoDelCond : IUserInfoDelCond
    {
        public EmployeeNo[]? EmployeeNoList { get; set; } = new EmployeeNo[] { new() };
    }
}
