/*
 * Single-person delete: a Name, a UUID and one DeleteRequestData, tagged with the "deletePerson"
 * action constant. Data is null until assigned.
 */
namespace MilaVan.Domain.Requests.RequestPersonDelete;

public interface IDeleteRequest
{
    string Name { get; set; }
    string UUID { get; set; }
    DeleteRequestData Data { get; set; }
}

public class DeleteRequest : IDeleteRequest
{
    public const string ActionName = "deletePerson";
    public string Name { get; set; }
    public string UUID { get; set; }
    public DeleteRequestData Data { get; set; }
}
