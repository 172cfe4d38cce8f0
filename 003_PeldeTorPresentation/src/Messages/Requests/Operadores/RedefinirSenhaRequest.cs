/*
 * Password change payload with the current password, the new one and its confirmation, which is
 * named in lowercase.
 */
namespace PeldeTor.Presentation.Messages.Requests.Operadores
{
    public class RedefinirSenhaRequest
    {
        public string SenhaAtual { get; set; }
        public string SenhaNova { get; set; }
        public string senhaNovaConfirmar { get; set; }
    }
}
