/*
 * Contract for the wrapper holding a single card delete condition.
 */
namespace IntegrationHV.Aggregates.Requests.CardInfo.Delete
{
    public interface ICardInfoDeleteRequest
    {
        public ICardInfoDelCond CardInfoDelCond { get; set; }
    }
}
