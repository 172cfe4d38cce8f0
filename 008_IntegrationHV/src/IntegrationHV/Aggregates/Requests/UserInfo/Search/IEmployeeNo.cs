/*
 * Contract for a single employee number entry used in lists.
 */
namespace IntegrationHV.Aggregates.Requests.UserInfo.Search
{
    public interface IEmployeeNo
    {
        public string employeeNo { get; set; }
    }
}
