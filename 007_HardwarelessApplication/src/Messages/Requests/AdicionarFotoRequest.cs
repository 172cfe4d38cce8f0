/*
 * Request body whose object field defaults to "user_images", with each value pairing a user id
 * with an image string.
 */
namespace Hardwareless.Application.Messages.Requests;

public class AdicionarFotoRequest
{
    public string @object { get; set; } = "user_images";
    public List<FotoValues> values { get; set; }
}

public class FotoValues
{
    public long user_id { get; set; }
    public string image { get; set; }
}
