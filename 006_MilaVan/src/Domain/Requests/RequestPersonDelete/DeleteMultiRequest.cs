/*
 * Batch delete of people: a list of DeleteRequestData under one Name and UUID. Data starts as an
 * empty list; unlike DeleteRequest, there is no ActionName constant here.
 */
namespace MilaVan.Domain.Requests.RequestPersonDelete;

public interface IDeleteMultiRequest
{
    List<DeleteRequestData> Data { get; set; }
    string Name { get; set; }
    string UUID { get; set; }
}

public class DeleteMultiRequest : IDeleteMultiRequest
{
    public DeleteMultiRequest()
    {
        Data = new List<DeleteRequestData>();
    }

    public List<DeleteRequestData> Data { get; set; }
    public string Name { get; set; }
    public string UUID { get; set; }
}
