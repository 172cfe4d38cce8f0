/*
 * One delete item: an Action string and the UserID it applies to.
 */
namespace MilaVan.Domain.Requests.RequestPersonDelete;

public interface IDeleteRequestData
{
    string Action { get; set; }
    string UserID { get; set; }
}

public class DeleteRequestData : IDeleteRequestData
{
    public string Action { get; set; }
    public string UserID { get; set; }
}
