/*
 * Returns the application settings, with a companion validator that checks the caller's Settings
 * read permission. The handler takes whatever the settings service returns and places it in the
 * inherited Result as data, with success and status 200. The validator's single rule runs against
 * the whole query, because the query carries no data, and on failure it reports the current
 * operator through AppSettingsErrors.NaoTemPermissao.
 */
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Settings;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.Settings;
using PeldeTor.Domain.Shared;
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Settings.Queries.GetAppSettings;

public record GetAppSettingsQuery : IQuery<AppSettings>;
    
internal class GetAppSettingsQueryHandler : BaseHandler<AppSettings>, IQueryHandler<GetAppSettingsQuery, AppSettings>
{
    private readonly IAppSettingsService _appSettingsService;

    public GetAppSettingsQueryHandler(IAppSettingsService appSettingsService)
    {
        _appSettingsService = appSettingsService;
    }

    public async Task<Result<AppSettings>> Handle(GetAppSettingsQuery request, CancellationToken cancellationToken)
    {
        // The service is called synchronously, and its return value, even null, is passed on
        // unchecked as a successful result.
        Result.Dados = _appSettingsService.GetAppSettings();
        Result.Sucesso = true;
        Result.StatusCode = StatusCodes.Status200OK;

        return Result;
    }
}
    
public class GetAppSettingsQueryValidator : AbstractValidator<GetAppSettingsQuery>
{
    public GetAppSettingsQueryValidator(
        IOperadoresRepository operadoresRepository
        )
    {
        RuleFor(r => r)
            .MustAsync(async (relatorio, _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Settings);
            })
            //Error of not fullfilment a condition
            .WithMessage(r => AppSettingsErrors.NaoTemPermissao(operadoresRepository.GetOperador()))
            .WithSeverity(Severity.Error);
    }
}
