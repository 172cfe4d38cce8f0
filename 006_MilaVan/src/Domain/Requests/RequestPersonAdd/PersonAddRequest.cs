/*
 * Single-person add request: a Name, a UUID and one PersonAddRequestData, with "addPerson" as its
 * action constant. Data is not created here, so it is null until assigned.
 */
namespace MilaVan.Domain.Requests.RequestPersonAdd;

public interface IPersonAddRequest
{
    string Name { get; set; }
    string UUID { get; set; }
    PersonAddRequestData Data { get; set; }
}

public class PersonAddRequest : IPersonAddRequest
{
    public const string ActionName = "addPerson";
    public string Name { get; set; }
    public string UUID { get; set; }
    public PersonAddRequestData Data { get; set; }
}
