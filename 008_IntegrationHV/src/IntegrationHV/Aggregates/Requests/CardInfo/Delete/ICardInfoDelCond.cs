/*
 * Contract for a card delete condition that selects by employee numbers, card numbers, or both;
 * either array may be null.
 */
using IntegrationHV.Aggregates.Requests.CardInfo.Search;
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using System.Diagnostics.CodeAnalysis;


namespace IntegrationHV.Aggregates.Requests.CardInfo.Delete
{
    public interface ICardInfoDelCond
    {
        public EmployeeNo[]? EmployeeNoList { get; set; }
        public CardNo[]? CardNoList{ get; set; }
    }
}
