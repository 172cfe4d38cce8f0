using MediatR;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;


namespace PeldeTor.Application.Use_Cases.Interfaces
{

    /// <summary>
    /// Restricts command handlers to responses that are domain entities wrapped in Result.
    /// </summary>
    internal interface ICommandHandler<TRequest, TResponse> :
      IRequestHandler<TRequest, Result<TResponse>>
      where TRequest : IRequest<Result<TResponse>>
      where TResponse : BaseEntity
    {
    }
}
