/*
 * Fetches a single frame for a facial device through the RTSP service and stores the returned
 * string in the handler's Result. The string is both payload and status, because one fixed failure
 * text marks the call as failed.
 */
using MediatR;
using System.Threading;
using System.Threading.Tasks;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Queries.GetFrame
{
    internal class GetFrameQueryHandler : BaseHandler<string>, IQueryHandler<GetFrameQuery, string>
    {
        private readonly IRTSPService _rtspService;

        public GetFrameQueryHandler(IRTSPService rtspService)
        {
            _rtspService = rtspService;
        }

        public async Task<Result<string>> Handle(GetFrameQuery request, CancellationToken cancellationToken)
        {
            var ResultadoFinal = Result;

            // Request fields are passed straight through, along with the cancellation token, so
            // the service alone decides how the frame is captured and sized.
            var RetornoComando =
                await _rtspService
                .GetFrame(request.idFacial, request.altura, request.largura, cancellationToken);

            ResultadoFinal.Dados = RetornoComando;


            // Success depends on an exact match with the failure text. Any other returned string
            // gives Sucesso true and status 200, while that text gives false and 400.
            Result.Sucesso = Result.Dados != "Falha ao capturar a imagem.";
            Result.StatusCode = ((Result.Dados != "Falha ao capturar a imagem.") ? 200 : 400);

            return Result;

        }
    }
}
