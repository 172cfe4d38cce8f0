/*
 * Removes visitor links using the same PIN fields as the associate request.
 */
namespace PeldeTor.Presentation.Messages.Requests.Pessoas
{
    public class DesassociarVisitantesRequest : AssociarVisitantesRequest
    {

    }
}
