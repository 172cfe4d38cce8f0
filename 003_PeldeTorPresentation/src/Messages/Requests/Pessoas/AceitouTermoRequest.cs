/*
 * Holds the PIN of the person who accepted the terms.
 */
namespace PeldeTor.Presentation.Messages.Requests.Pessoas
{
    public class AceitouTermoRequest
    {
        public string PIN { get; set; }
    }
}
