/*
 * Maps an area entry that has a long id and a name.
 */
namespace Hardwareless.Application.Messages.Responses
{
    public class AreaResponse
    {
        public long id { get; set; }
        public string name { get; set; }
    }
}
