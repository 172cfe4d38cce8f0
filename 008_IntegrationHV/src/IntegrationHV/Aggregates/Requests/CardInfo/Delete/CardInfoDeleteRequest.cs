/*
 * Wraps one card delete condition; CardInfoDelCond starts null until set.
 */
using Newtonsoft.Json;


namespace IntegrationHV.Aggregates.Requests.CardInfo.Delete
{
    public class CardInfoDeleteRequest : ICardInfoDeleteRequest
    {
        public ICardInfoDelCond CardInfoDelCond { get; set; }
    }
}
