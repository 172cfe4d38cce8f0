/*
 * One employee number entry for user lists; defaults to an empty string, not null.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;


namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public class EmployeeNo : IEmployeeNo
    {
        public string employeeNo { get; set; } = string.Empty;
    }
}
