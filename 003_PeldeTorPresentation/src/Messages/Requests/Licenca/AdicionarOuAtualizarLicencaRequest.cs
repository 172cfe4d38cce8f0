/*
 * Licence number and licence text, both passed as plain strings.
 */
namespace PeldeTor.Presentation.Messages.Requests.Licenca
{
    public class AdicionarOuAtualizarLicencaRequest
    {
        public string Numero { get; set; }
        public string Licenca { get; set; }
    }
}
