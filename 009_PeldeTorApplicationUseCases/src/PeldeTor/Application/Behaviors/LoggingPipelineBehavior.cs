/*
 * A pipeline step that logs each request's start and end by request type name. When the later
 * steps return an unsuccessful result, it also logs an error with the result's messages.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Behaviors;

public class LoggingPipelineBehavior<TRequest, TResponse>(ILogger<LoggingPipelineBehavior<TRequest, TResponse>> logger)
    : IPipelineBehavior<TRequest, TResponse>
    where TRequest : IRequest<TResponse>
    where TResponse : BaseResult, new()
{
    private readonly ILogger<LoggingPipelineBehavior<TRequest, TResponse>> _logger = logger;

    public async Task<TResponse> Handle(
        TRequest request,
        RequestHandlerDelegate<TResponse> next,
        CancellationToken cancellationToken)
    {
        _logger.LogInformation("Requisição recebida {@RequestName}", typeof(TRequest).Name);

        // Starts as default but is always assigned before return, either from the later steps or
        // in the catch block.
        TResponse response = default;

        try
        {
            response = await next();

            if (!response.Sucesso)
            {
                // The messages are joined with ';' into one log value, for example "a;b".
                var condition = response.Mensagens.Select(m => m.Mensagem).ToList();
                _logger.LogError("Falha ao tratar a requisição {@RequestName},{@Error}", typeof(TRequest).Name, String.Join(';', condition));
            }
        }
        catch (Exception e)
        {
            // Any exception from later steps is turned into a failed 400 response carrying the
            // message, so it never reaches the caller as an exception; the stack trace goes to the
            // log only.
            response = new TResponse();
            response.Sucesso = false;
            response.StatusCode = 400;
            // This text names the response type, while the log entries name the request type. The
            // message is added at Fatal level.
            var error = $"Requisição: {typeof(TResponse).Name}  \n Mensagem: {e.Message}";
            response.Mensagens.Add(new Mensagens { Level = MensagemLevelEnum.Fatal, Mensagem = error });
            _logger.LogCritical(e, "Falha ao tratar a requisição {@RequestName},{@Error}", typeof(TRequest).Name, error);
        }

        // Logged on both the success path and the exception path.
        _logger.LogInformation("Requisição tratada {@RequestName}", typeof(TRequest).Name);

        return response;
    }
}
