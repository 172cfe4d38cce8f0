/*
 * Reports an operation outcome as a success flag plus a message string.
 */
namespace Hardwareless.Application.Messages.Responses
{
    public class GenericResponse
    {
        public bool Success { get; set; }
        public string Message { get; set; }
    }
}
