/*
 * Card contract implemented by UserCard, which each PersonAddRequestData carries.
 */
using MilaVan.Domain.Common;

namespace MilaVan.Domain.Requests.RequestPersonAdd;

public interface IUserCard
{
    string CardName { get; set; }
    string CardNo { get; set; }
    string UserID { get; set; }
    int CardStatus { get; set; }
    int CardType { get; set; }
    List<int> TimeSections { get; set; }
}
