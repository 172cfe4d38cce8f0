/*
 * Has the same shape as GenericIdResponse, but ids is an array instead of a list.
 */
namespace Hardwareless.Application.Messages.Responses
{
    public class DeviceIdsResponse
    {
        public long[] ids {  get; set; }
    }
}
