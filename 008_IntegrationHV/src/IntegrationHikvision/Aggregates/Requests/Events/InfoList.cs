/*
 * One event entry: major and minor codes, time text, card number, employee number and name.
 */
namespace IntegrationHikvision.Aggregates.Requests.Events
{
    public class InfoList : IInfoList
    {
        public short major { get; set; }
        public short minor { get; set; }
        public string time { get; set; }
        public string cardNo { get; set; }
        public string employeeNoString { get; set; }
        public string name { get; set; }
    }
}
