/*
 * A MediatR pipeline step that stops requests when the licence check fails. Console and query
 * sessions go straight to the next step. Otherwise the latest licence is read through the cache
 * for ten minutes, then validated against the request's namespace and the session's licence. When
 * validation fails, the step returns a 401 error response and the later steps and handler never
 * run.
 */
using MediatR;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Behaviors;

public class LicensePipelineBehavior<TRequest, TResponse>(
        ICacheService cacheService,
        ILicenciamentoRepository licenciamentoRepository,
        ISessionService sessionService,
        ICartoesRepository cartoesRepository)
    : IPipelineBehavior<TRequest, TResponse> where TRequest : IRequest<TResponse> where TResponse : BaseResult, new()
{
    private readonly ICacheService _cacheService = cacheService;
    private readonly ILicenciamentoRepository _licenciamentoRepository = licenciamentoRepository;
    private readonly ISessionService _sessionService = sessionService;
    private readonly ICartoesRepository _cartoesRepository = cartoesRepository;

    public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        if (_sessionService.IsConsole() || _sessionService.IsConsulta())
            return await next();


        // The cache key is the type name "Licenciamento", shared by every request, so the
        // repository is queried only when the cache has no entry.
        var licenca = await _cacheService.GetOrCreateAsync(typeof(Licenciamento).Name,
        async (s) => await _licenciamentoRepository.ObterUltimaLicencaAsync(s),
        TimeSpan.FromMinutes(10));

        // The namespace is mapped to its controller namespace. For example,
        // "PeldeTor.Application.Use_Cases.Acessos.Commands.AdicionarAcesso" becomes
        // "PeldeTor.API.Controllers.Acessos.Commands.AdicionarAcesso". If the type has no
        // namespace, null is passed.
        var isValid = await _licenciamentoRepository.ValidarLicencaAsync(typeof(TRequest).Namespace?.Replace("Application.Use_Cases", "API.Controllers"),
            licenca,
            _sessionService.GetLicence(),
            cancellationToken
            );

        if (!isValid)
            return ReturnError("A licença de operação expirou ou atingiu o seu limite de dispositivos suportados. Favor entrar em contato com o nosso suporte.");

        return await next();
    }

    /// <summary>
    /// Builds a fresh response through the new() constraint and marks it unsuccessful with a single
    /// Error message.
    /// </summary>
    private TResponse ReturnError(string mensagem)
    {
        var response = new TResponse();
        response.Mensagens.Add(new Mensagens { Mensagem = mensagem, Level = MensagemLevelEnum.Error });
        response.Sucesso = false;
        response.StatusCode = 401;
        return response;
    }
}
