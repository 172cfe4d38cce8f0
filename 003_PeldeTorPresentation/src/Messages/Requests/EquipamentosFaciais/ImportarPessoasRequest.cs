/*
 * Parameters for importing people from a facial device. The device and category ids are required.
 * The department, company, access and area ids are optional, as is a card type id. There is also a
 * boolean atribuirCartao.
 */
namespace PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais
{
    public class ImportarPessoasRequest
    {
        public int id_Facial { get; set; }
        public int id_Categoria { get; set; }
        public int? id_Departamento { get; set; }
        public int? id_Empresa { get; set; }
        public List<int>? id_Acessos { get; set; }
        public List<int>? id_Area { get; set; }
        public bool atribuirCartao { get; set; }
        public int? id_TipoCartao { get; set; }
    }
}
