/*
 * Remote check event contract: integer serialNo plus checkResult and info strings.
 */
namespace IntegrationHikvision.Aggregates.Requests.RemoteCheck
{
    public interface ISendEvent
    {
        int serialNo { get; set; }
        string checkResult { get; set; }
        string info { get; set; }
    }
}
