/*
 * Remote check toggle contract: an enable flag plus a series string.
 */
namespace IntegrationHikvision.Aggregates.Requests.RemoteCheck
{
    public interface IEnableDesableRemoteCheck
    {
        string series { get; set; }
        bool enable { get; set; }
    }
}
