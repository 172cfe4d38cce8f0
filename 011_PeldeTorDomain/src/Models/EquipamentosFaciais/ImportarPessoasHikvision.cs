/*
 * Import shape: users holds employeeNo and name pairs, and fotos holds modelData with an FPID;
 * neither list is initialized, so both start null.
 */
namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class ImportarPessoasHikvision
{
    public List<ImportarPessoasHikvisionData> users { get; set; }
    public List<FaceData> fotos { get; set; }
}

public class ImportarPessoasHikvisionData
{
    public string employeeNo { get; set; }
    public string name { get; set; }
}

public class FaceData
{
    public string modelData { get; set; }
    public string FPID { get; set; }
}
