/*
 * Remote door command contract that holds one boolean Open flag.
 */
namespace IntegrationHikvision.Aggregates.Requests.Door
{
    public interface IOpenCloseDoorRequest
    {
        bool Open { get; set; }
    }
}
