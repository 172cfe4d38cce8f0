/*
 * Holds a list of long ids under the key ids.
 */
namespace Hardwareless.Application.Messages.Responses
{
    public class GenericIdResponse
    {
        public List<long> ids {  get; set; }
    }
}
