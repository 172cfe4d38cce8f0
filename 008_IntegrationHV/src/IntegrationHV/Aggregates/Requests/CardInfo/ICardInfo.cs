/*
 * Contract for a card record tying cardNo to a user's employeeNo, with a type, a leader card, and
 * add, delete and check flags.
 */
namespace IntegrationHV.Aggregates.Requests.CardInfo
{
    public interface ICardInfo
    {
        public string employeeNo { get; set; }
        public string cardNo { get; set; }
        public bool deleteCard { get; set; }
        public string cardType { get; set; }
        public string leaderCard { get; set; }
        public bool checkCardNo { get; set; }
        public bool checkEmployeeNo { get; set; }
        public bool addCard { get; set; }
    }
}
