/*
 * Area updates reuse every CriarAreaRequest field without adding any.
 */
namespace PeldeTor.Presentation.Messages.Requests.Areas
{
    public class AtualizarAreaRequest : CriarAreaRequest
    { }
}
