/*
 * Door configuration contract that carries only an integer open duration.
 */
namespace IntegrationHikvision.Aggregates.Requests.Door
{
    public interface IDoorConfigRequest
    {
        int openDuration { get; set; }
    }
}
