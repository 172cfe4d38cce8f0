/*
 * Handler contracts matching each request kind from the command interfaces to a MediatR
 * IRequestHandler. The generic constraints tie each handler to its own request type: single or
 * multiple-entity command, typed or untyped, or query. Responses are always Result or
 * Result<TResponse>.
 */
using MediatR;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;


namespace PeldeTor.Application.Use_Cases.Interfaces
{

    /// <summary>
    /// Restricts command handlers to responses wrapped in Result.
    /// </summary>
    internal interface ICommandHandler<TRequest, TResponse> :
      IRequestHandler<TRequest, Result<TResponse>>
      where TRequest : IRequest<Result<TResponse>>
      where TResponse : class
    {
    }

    /// <summary>
    /// Handles commands that return an untyped Result with no payload.
    /// </summary>
    internal interface ICommandHandler<TCommand> : IRequestHandler<TCommand, Result>
      where TCommand : ICommand
    {
    }

    /// <summary>
    /// Handles commands built through ToEntities for several entities.
    /// </summary>
    internal interface ICommandMultipleHandler<TCommand> : IRequestHandler<TCommand, Result>
      where TCommand : ICommandMultiple
    {
    }

    internal interface ICommandMultipleHandler<TCommand, TResponse> : IRequestHandler<TCommand, Result<TResponse>>
      where TCommand : ICommandMultiple<TResponse>
      where TResponse : class
    {
    }

    /// <summary>
    /// Handles read-only queries.
    /// </summary>
    internal interface IQueryHandler<TQuery, TResponse> : IRequestHandler<TQuery, Result<TResponse>>
      where TQuery : IQuery<TResponse>
      where TResponse : class
    {
    }
}
