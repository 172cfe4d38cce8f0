/*
 * Import shape for people read from a device: users wraps an Info list of id and name pairs, and
 * fotos pairs photo data with a UserID. Only Info starts as an empty list; users and fotos start
 * null.
 */
namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class ImportarPessoasDahua
{
    public ImportarPessoasDahuaUsers users { get; set; }
    public List<FaceDataList> fotos { get; set; }
}

public class ImportarPessoasDahuaUsers
{
    public ImportarPessoasDahuaUsers()
    {
        Info = new List<ImportarPessoasDahuaData>();
    }
    
    public List<ImportarPessoasDahuaData> Info { get; set; }
}

public class ImportarPessoasDahuaData
{
    public string UserID { get; set; }
    public string UserName { get; set; }
}

public class FaceDataList
{
    public string PhotoData { get; set; }
    public string UserID { get; set; }
}
