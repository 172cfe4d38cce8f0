/*
 * Holds one flag telling whether the device session is still valid.
 */
namespace Hardwareless.Application.Messages.Responses
{
    public class ValidaSessaoResponse
    {
        public bool session_is_valid { get; set; }
    }
}
