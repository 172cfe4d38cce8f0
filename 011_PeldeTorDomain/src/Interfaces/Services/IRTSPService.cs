/*
 * Works by idFacial. PlayStream writes into a caller-supplied outputStream with optional
 * alturaVideo and larguraVideo, while GetFrame requires altura and largura and returns a string.
 */
namespace PeldeTor.Domain.Interfaces.Services
{
    public interface IRTSPService
    {
        Task PlayStream(int idFacial, int? alturaVideo, int? larguraVideo, Stream outputStream, CancellationToken cancellationToken);
        Task<string> GetFrame(int idFacial, int altura, int largura, CancellationToken cancellationToken);
    }
}
