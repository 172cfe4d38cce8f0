/*
 * Carries a single server identifier string for licensing.
 */
namespace PeldeTor.Domain.Models.Licenca
{
    public class IdServidor
    {
        public string ID { get; set; }
    }
}
