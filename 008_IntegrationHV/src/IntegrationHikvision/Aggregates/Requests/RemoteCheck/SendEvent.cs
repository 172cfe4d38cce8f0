/*
 * Data holder with an integer serialNo plus checkResult and info strings.
 */
namespace IntegrationHikvision.Aggregates.Requests.RemoteCheck
{
    public class SendEvent : ISendEvent
    {
        public int serialNo { get; set; }
        public string checkResult { get; set; }
        public string info { get; set; }
    }
}
