/*
 * Contract for a single card number entry used in card lists.
 */
namespace IntegrationHV.Aggregates.Requests.CardInfo.Search
{
    public interface ICardNo
    {
        public string cardNo { get; set; }
    }
}
