/*
 * Carries openDuration, which SendDoorConfigToServerAndGetResult writes into the DoorParam XML.
 */
namespace IntegrationHikvision.Aggregates.Requests.Door
{
    public class DoorConfigRequest : IDoorConfigRequest
    {
        public int openDuration { get; set; }
    }
}
