/*
 * Saves the unit of work after the later steps have run, whether or not the response succeeded.
 * Requests whose type name ends in "Query" skip the save.
 */
using MediatR;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Behaviors;

public class UnitOfWorkPipelineBehavior<TRequest, TResponse>(IUnitOfWork unitOfWork) : IPipelineBehavior<TRequest, TResponse> where TRequest : IRequest<TResponse> where TResponse : BaseResult
{
    private readonly IUnitOfWork _unitOfWork = unitOfWork;
    public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        var response = await next();

        // A query still saves when the store is not SQLite and logs are pending. For example, a
        // query with 2 logs to add on a non-SQLite store falls through to SaveChangesAsync.
        if (typeof(TRequest).Name.EndsWith("Query"))
        {
            if (_unitOfWork.IsSqlite() || _unitOfWork.LogsToAdd() == 0)
                return response;
        }

        await _unitOfWork.SaveChangesAsync(cancellationToken);

        return response;
    }
}
