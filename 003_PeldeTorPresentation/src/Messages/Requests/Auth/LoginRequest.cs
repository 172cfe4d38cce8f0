/*
 * Carries the user name and password sent to log in.
 */
namespace PeldeTor.Presentation.Messages.Requests.Auth
{
    public class LoginRequest
    {
        public string usuario { get; set; }
        public string senha { get; set; }
    }
}
