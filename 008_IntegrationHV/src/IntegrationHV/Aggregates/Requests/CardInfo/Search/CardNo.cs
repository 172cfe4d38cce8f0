/*
 * One card number entry for card lists; defaults to an empty string, not null.
 */
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.CardInfo.Search
{
    public class CardNo : ICardNo
    {
        public string cardNo { get; set; } = string.Empty;
    }
}
