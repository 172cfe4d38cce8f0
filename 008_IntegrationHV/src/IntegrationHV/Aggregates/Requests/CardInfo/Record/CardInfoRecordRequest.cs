/*
 * Wraps one concrete CardInfo for IIntegration.CardInfoRecord; it starts null.
 */
namespace IntegrationHV.Aggregates.Requests.CardInfo.Record
{
    public class CardInfoRecordRequest : ICardInfoRecordRequest
    {
        public CardInfo CardInfo { get; set; }
    }
}
