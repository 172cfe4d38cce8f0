/*
 * Base types for handlers that gather user-facing messages into a Result object. The non-generic
 * and generic variants offer the same helpers to add information, warning and error entries.
 * AddMensagens flattens a keyed dictionary of messages into that list. CreateHandler builds on the
 * generic base: it converts the command to an entity, inserts it through its repository, and marks
 * the result as a 201 success.
 */
using System.Collections.Concurrent;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Abstractions;

public abstract class BaseHandler
{
    /// <summary>
    /// Each handler instance starts with its own empty Result, and messages accumulate on it for
    /// that instance's lifetime.
    /// </summary>
    public virtual Result Result { get; set; } = new Result();

    public void AddInformation(string mensagem) => Result.Mensagens.Add(Mensagens.AddInformation(mensagem));
    public void AddWarning(string mensagem) => Result.Mensagens.Add(Mensagens.AddWarning(mensagem));
    public void AddError(string mensagem) => Result.Mensagens.Add(Mensagens.AddError(mensagem));
    /// <summary>
    /// Each message is prefixed with its key in brackets. For example, key "Nome" with an Error
    /// message "obrigatório" becomes the error "[Nome] obrigatório". Every level other than Error,
    /// including Information, is added as a warning.
    /// </summary>
    public void AddMensagens(ConcurrentDictionary<string, List<Mensagens>> response)
    {
        foreach (var criticas in response)
        {
            foreach (var erro in criticas.Value)
            {
                if (erro.Level == MensagemLevelEnum.Error)
                    AddError($"[{criticas.Key}] {erro.Mensagem}");
                else
                    AddWarning($"[{criticas.Key}] {erro.Mensagem}");
            }
        }
    }
}

public abstract class BaseHandler<TDomain>
    where TDomain : class
{
    /// <summary>
    /// Unlike the non-generic base, this property is not virtual.
    /// </summary>
    public Result<TDomain> Result { get; set; } = new Result<TDomain>();

    public void AddInformation(string mensagem) => Result.Mensagens.Add(Mensagens.AddInformation(mensagem));
    public void AddWarning(string mensagem) => Result.Mensagens.Add(Mensagens.AddWarning(mensagem));
    public void AddError(string mensagem) => Result.Mensagens.Add(Mensagens.AddError(mensagem));
    public void AddMensagens(ConcurrentDictionary<string, List<Mensagens>> response)
    {
        foreach (var criticas in response)
        {
            foreach (var erro in criticas.Value)
            {
                if (erro.Level == MensagemLevelEnum.Error)
                    AddError($"[{criticas.Key}] {erro.Mensagem}");
                else
                    AddWarning($"[{criticas.Key}] {erro.Mensagem}");
            }
        }
    }
}

internal abstract class CreateHandler<TDomain, TCommand, TRepository> : BaseHandler<TDomain>, ICommandHandler<TCommand, TDomain>
where TDomain : BaseEntity
where TCommand : ICommand<TDomain>
where TRepository : IBaseRepository<TDomain>
{
    protected readonly TRepository _repository;

    protected CreateHandler(TRepository repository) => _repository = repository;

    public virtual async Task<Result<TDomain>> Handle(TCommand request, CancellationToken cancellationToken)
    {
        // The value from ToEntity is cast to TDomain, so it must be that entity type or the cast
        // throws. If InsertAsync throws, no status or success flag is set and the exception
        // propagates.
        Result.Dados = await _repository.InsertAsync((TDomain)request.ToEntity(), cancellationToken);
        Result.StatusCode = 201;
        Result.Sucesso = true;
        return Result;
    }
}
