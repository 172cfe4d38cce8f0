/*
 * Request body for creating device objects, holding an array of name, ip and public_key entries.
 * Unlike the other request bodies, object has no default, so callers must set it.
 */
namespace Hardwareless.Application.Messages.Requests
{
    public class CriarObjetoDeviceResquest
    {
        public string @object {  get; set; }
        public DeviceValue[] values { get; set; }
    }

    public class DeviceValue
    {
        public string name { get; set; }
        public string ip { get; set; }
        public string public_key {  get; set; }
    }
}
