/*
 * Forwards the command's fields to IRTSPService.PlayStream, awaits it, and then returns the
 * BaseHandler Result without setting Sucesso or StatusCode.
 */
using System;
using Microsoft.Extensions.Logging;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.StartStream
{
    internal class StartStreamCommandHandler : BaseHandler, ICommandHandler<StartStreamCommand>
    {
        private readonly IRTSPService _rtspService;

        public StartStreamCommandHandler(IRTSPService rtspService) : base()
        {
            _rtspService = rtspService;
        }


        public async Task<Result> Handle(StartStreamCommand request, CancellationToken cancellationToken)
        {
            // Handle completes only when the task from PlayStream completes, and the caller's
            // cancellationToken is passed through to it.
            await _rtspService.PlayStream(request.idFacial, request.alturaVideo, request.larguraVideo, request.outputStream, cancellationToken);
            return Result;
        }
    }
}
