/*
 * Card record linking cardNo to a user's employeeNo, with a card type and the add, delete and
 * check flags chosen by the caller.
 */
using IntegrationHV.Aggregates.Requests.UserInfo;
using Newtonsoft.Json;

namespace IntegrationHV.Aggregates.Requests.CardInfo
{
    public class CardInfo : ICardInfo
    {
        public string employeeNo { get; set; }
        public string cardNo { get; set; }
        public bool deleteCard { get; set; } /// Deletar caso true
        /// <summary>
        /// cardType and leaderCard start as empty strings, not null; the CardTypes constants below
        /// hold the three strings available for cardType.
        /// </summary>
        public string cardType { get; set; } = string.Empty;
        public string leaderCard { get; set; } = string.Empty;
        public bool checkCardNo { get; set; }
        public bool checkEmployeeNo { get; set; }
        /// <summary>
        /// addCard starts true and deleteCard starts false, so a freshly built CardInfo asks for an
        /// add unless changed.
        /// </summary>
        public bool addCard { get; set; } = true; // Adicionar caso true

        public class CardTypes
        {
            public const string Normal = "normalCard";
            public const string Visitor = "visitorCard";
            public const string BlackList = "blacklistCard";
        }

    }
}
