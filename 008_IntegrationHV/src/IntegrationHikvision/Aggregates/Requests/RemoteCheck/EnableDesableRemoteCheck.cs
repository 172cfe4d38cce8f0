/*
 * Data holder with a series string and an enable flag.
 */
namespace IntegrationHikvision.Aggregates.Requests.RemoteCheck
{
    public class EnableDesableRemoteCheck : IEnableDesableRemoteCheck
    {
        public string series { get; set; }
        public bool enable { get; set; }
    }
}
