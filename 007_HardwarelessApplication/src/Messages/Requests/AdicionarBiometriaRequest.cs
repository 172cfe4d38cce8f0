/*
 * Request body whose object field defaults to "user_biometrics" and whose values hold one template
 * per user. The finger_index field is nullable.
 */
namespace Hardwareless.Application.Messages.Requests;

public class AdicionarBiometriaRequest
{
    public string @object { get; set; } = "user_biometrics";
    public List<BiometriaValues> values { get; set; }
}

public class BiometriaValues
{
    public long user_id { get; set; }
    public int type { get; set; }
    public string template { get; set; }
    public int? finger_index { get; set; }
}
