/*
 * Applies a settings update by passing both settings objects from the command to the settings
 * service in a single call. It then marks the inherited Result as successful with status 200. If
 * the service throws, the exception propagates before Sucesso is set.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Settings.Commands.AtualizarAppSettings;

internal class AtualizarAppSettingsCommandHandler : BaseHandler, ICommandHandler<AtualizarAppSettingsCommand>
{
    private readonly IAppSettingsService _appSettingsService;

    public AtualizarAppSettingsCommandHandler(IAppSettingsService appSettingsService)
    {
        _appSettingsService = appSettingsService;
    }

    public async Task<Result> Handle(AtualizarAppSettingsCommand request, CancellationToken cancellationToken)
    {
        _appSettingsService.AtualizarAppSettingsAPI(request.APISettings, request.FrontSettings);

        Result.Sucesso = true;
        Result.StatusCode = StatusCodes.Status200OK;
        
        return Result;
    }
}
