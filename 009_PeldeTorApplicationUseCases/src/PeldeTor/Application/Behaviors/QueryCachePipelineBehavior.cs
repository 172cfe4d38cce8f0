/*
 * For cacheable queries, the response is returned from the cache under the request's key. The
 * later steps run only to create a missing entry, which is stored with the request's expiration
 * time.
 */
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Behaviors;

public class QueryCachePipelineBehavior<TRequest, TResponse>(
    ICacheService cacheService) : IPipelineBehavior<TRequest, TResponse>
    where TRequest : ICachedQuery
{
    private readonly ICacheService _cacheService = cacheService;

    public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        var response = await _cacheService.GetOrCreateAsync(
            request.Key,
            _ => next(),
            request.ExpirationTime,
            cancellationToken);

        return response;
    }
}
