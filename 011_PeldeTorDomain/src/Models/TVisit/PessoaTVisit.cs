/*
 * Person data for TVisit: PIN, name, active flag, email and condominium id.
 */
namespace PeldeTor.Domain.Models.TVisit
{
    public class PessoaTVisit
    {
        public string PIN { get; set; }
        public string Nome { get; set; }
        public bool Ativo { get; set; }
        public string Email { get; set; }
        public int id_Condominio { get; set; }
    }

}
