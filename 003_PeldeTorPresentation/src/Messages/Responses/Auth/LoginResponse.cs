/*
 * Internal login reply holding an optional list of function names.
 */
namespace PeldeTor.Presentation.Messages.Responses.Auth
{
    internal class LoginResponse
    {
        public List<string>?Funcoes { get; set; }
    }
}
