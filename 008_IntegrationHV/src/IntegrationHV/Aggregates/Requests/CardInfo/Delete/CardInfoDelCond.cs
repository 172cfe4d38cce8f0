/*
 * Delete condition that starts with one-element arrays holding an empty EmployeeNo and an empty
 * CardNo, so index 0 can be filled directly.
 */
using IntegrationHV.Aggregates.Requests.CardInfo.Search;
using IntegrationHV.Aggregates.Requests.UserInfo.Search;
using System.Diagnostics.CodeAnalysis;


namespace IntegrationHV.Aggregates.Requests.CardInfo.Delete
{
    public class CardInfoDelCond : ICardInfoDelCond
    {
        public EmployeeNo[]? EmployeeNoList { get; set; } = new EmployeeNo[] { new() };
        public CardNo[]? CardNoList { get; set; } = new CardNo[] { new() };
    }
}
