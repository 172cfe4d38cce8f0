/*
 * After the later steps run, the request's event is published through MediatR, but only when the
 * response succeeded and the request carries an event. An exception thrown while publishing
 * propagates to the earlier steps instead of returning the response.
 */
using MediatR;
using Microsoft.Extensions.Logging;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Behaviors;

public class PublishEventPipelineBehavior<TRequest, TResponse>(
    IPublisher publisher) : IPipelineBehavior<TRequest, TResponse>
    where TRequest : IPublishEvent
    where TResponse : BaseResult
{
    private readonly IPublisher _publisher = publisher;

    public async Task<TResponse> Handle(TRequest request, RequestHandlerDelegate<TResponse> next, CancellationToken cancellationToken)
    {
        var response = await next();

        if (response.Sucesso && request.Event is not null)
            await _publisher.Publish(request.Event, cancellationToken);

        return response;
    }
}
