/*
 * Payload for adding one person: PersonAddRequestData pairs an Action and a UserID with a
 * PersonAddRequestInfo and a UserCard. It is the Data of PersonAddRequest and the item type of
 * PersonAddMultiRequest.
 */
using MilaVan.Domain.Common;

namespace MilaVan.Domain.Requests.RequestPersonAdd;

public interface IPersonAddRequestData
{
    string Action { get; set; }
    string UserID { get; set; }
    PersonAddRequestInfo PersonInfo { get; set; }
    UserCard UserCard { get; set; }
}

public class PersonAddRequestData : IPersonAddRequestData
{
    public string Action { get; set; }
    public string UserID { get; set; }
    public PersonAddRequestInfo PersonInfo { get; set; }
    public UserCard UserCard { get; set; }
}

public class PersonAddRequestInfo : IPersonAddRequestInfo
{
    public string UserNamer { get; set; }
    public List<string> RoomNo { get; set; }
    public List<string> FaceData { get; set; }
    public List<string> PhotoData { get; set; }

    /// <summary>
    /// Creates the three lists so callers can add room numbers, face data and photos without null
    /// checks.
    /// </summary>
    public PersonAddRequestInfo()
    {
        RoomNo = new List<string>();
        FaceData = new List<string>();
        PhotoData = new List<string>();
    }
}

public interface IPersonAddRequestInfo
{
    string UserNamer { get; set; }
    List<string> RoomNo { get; set; }
    List<string> FaceData { get; set; }
    List<string> PhotoData { get; set; }
}

public class UserCard : IUserCard
{
    public string CardName { get; set; }
    public string CardNo { get; set; }
    public string UserID { get; set; }
    public int CardStatus { get; set; }
    public int CardType { get; set; }

    /// <summary>
    /// Not initialised, unlike the lists in PersonAddRequestInfo, so it is null until assigned.
    /// </summary>
    public List<int> TimeSections { get; set; }

    /// <summary>
    /// CardType is a plain int, so these values are used by cast; with default numbering Normal is
    /// 0 and Stress is 5, so (int)CardTypes.Visitor gives 2.
    /// </summary>
    public enum CardTypes
    {
        Normal,
        Vip,
        Visitor,
        Patrol,
        BlackList,
        Stress
    }
}
