/*
 * Batch form of PersonAddRequest: many PersonAddRequestData items under one Name and UUID, tagged
 * with the "insertMulti" action constant.
 */
namespace MilaVan.Domain.Requests.RequestPersonAdd;

public interface IPersonAddMultiRequest
{
    List<PersonAddRequestData> Data { get; set; }
    string Name { get; set; }
    string UUID { get; set; }
}

public class PersonAddMultiRequest : IPersonAddMultiRequest
{
    /// <summary>
    /// Starts Data as an empty list so items can be added at once; Name and UUID stay null until
    /// set.
    /// </summary>
    public PersonAddMultiRequest()
    {
        Data = new List<PersonAddRequestData>();
    }

    public const string ActionName = "insertMulti";

    public string Name { get; set; }
    public string UUID { get; set; }
    public List<PersonAddRequestData> Data { get; set; }
}
