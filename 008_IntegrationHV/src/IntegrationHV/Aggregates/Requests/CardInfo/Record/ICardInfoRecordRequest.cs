/*
 * Contract taken by IIntegration.CardInfoRecord and PessoaData.CardInfo, exposing a concrete
 * CardInfo.
 */
namespace IntegrationHV.Aggregates.Requests.CardInfo.Record
{
    public interface ICardInfoRecordRequest
    {
        public CardInfo CardInfo { get; set; }
    }
}
