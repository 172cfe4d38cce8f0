/*
 * One event record: major and minor codes, string time, card number, employee number and name.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public interface IInfoList
    {
        short  major { get; set; }
        short minor { get; set; }
        string time { get; set; }
        string cardNo { get; set; }
        string employeeNoString { get; set; }
        string name { get; set; }
    }
}
