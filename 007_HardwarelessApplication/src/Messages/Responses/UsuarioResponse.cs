/*
 * Maps a device user record that includes password and salt fields. Its times, begin_time,
 * end_time, last_access and image_timestamp, are longs, and user_type_id is nullable, so it may be
 * absent.
 */
namespace Hardwareless.Application.Messages.Responses
{
    public class UsuarioResponse
    {
        public long id { get; set; }
        public string name { get; set; }
        public string registration { get; set; }
        public string password { get; set; }
        public string panic_password { get; set; }
        public string salt { get; set; }
        public string panic_salt { get; set; }
        public long begin_time { get; set; }
        public long end_time { get; set; }
        public int? user_type_id { get; set; }
        public long last_access { get; set; }
        public long image_timestamp { get; set; }
    }
}
