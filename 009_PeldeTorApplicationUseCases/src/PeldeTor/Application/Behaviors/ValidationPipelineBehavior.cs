/*
 * A gate that runs before handlers. For requests not on the ignore list, it first returns a 401
 * error when no operator is logged in. It then runs the request's validator and returns every
 * failure message as an error response. Only requests that pass, or that are on the ignore list,
 * reach the later steps. Listed requests skip both the login check and validation entirely.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Use_Cases.Auth.Commands.Login;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarQuantidadePessoas;
using PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EquipamentoOnOff;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Behaviors;

public class ValidationPipelineBehavior<TRequest, TResponse>(IOperadoresRepository operadoresRepository, IValidator<TRequest> validator) : IPipelineBehavior<TRequest, TResponse>
    where TRequest : IRequest<TResponse>
    where TResponse : BaseResult, new()
{
    private readonly IOperadoresRepository _operadoresRepository = operadoresRepository;
    private readonly IValidator<TRequest> _validator = validator;

    /// <summary>
    /// Requests are matched by simple type name, so any request type with one of these names, in
    /// any namespace, is also skipped.
    /// </summary>
    private readonly List<string> _ignorar = new()
    {
        nameof(LoginCommand),
        nameof(EquipamentoOnOffCommand),
        nameof(AtualizarQuantidadePessoasCommand),
        nameof(Use_Cases.Acessos.Commands.TratarAcessoDahua.TratarEventosDahuaCommand),
        nameof(Use_Cases.Acessos.Commands.TratarEventosHikvision.TratarEventosHikvisionCommand)
    };

    public async Task<TResponse> Handle(TRequest request,
        RequestHandlerDelegate<TResponse> next,
        CancellationToken cancellationToken)
    {
        if (!_ignorar.Contains(typeof(TRequest).Name))
        {
            if (_operadoresRepository.GetOperador() == null)
            {
                var logado = new TResponse();
                logado.Mensagens.Add(new Mensagens { Mensagem = OperadoresErrors.OperadorNaoLogado(), Level = MensagemLevelEnum.Error });
                logado.Sucesso = false;
                logado.StatusCode = 401;
                return logado;
            }

            var validationResult = await _validator.ValidateAsync(request);
            if (!validationResult.IsValid)
            {
                // The dictionary groups messages by property name, and SelectMany discards those
                // names, so the response holds the bare messages only.
                var dict = validationResult.ToDictionary();
                var mensagens = dict.SelectMany(d => d.Value).ToList();
                var erro = new TResponse();
                erro.Mensagens.AddRange(mensagens.Select(e => new Mensagens { Mensagem = e, Level = MensagemLevelEnum.Error }));

                erro.Sucesso = false;
                // One message containing "não tem permissão" makes the whole response a 401. For
                // example, a permission failure together with an invalid hour still yields 401.
                // Otherwise the response is a 400.
                erro.StatusCode = mensagens.Where(e => e.Contains("não tem permissão")).Any() ? 401 : 400;
                return erro;
            }
        }

        return await next();
    }
}
