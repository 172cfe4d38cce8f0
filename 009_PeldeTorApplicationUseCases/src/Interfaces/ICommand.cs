using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Interfaces
{
    /// <summary>
    /// Commands returning a typed Result; ToEntity maps the command onto a domain entity. Only the
    /// create and update handlers call it, so commands that never map to an entity keep the
    /// default, which throws.
    /// </summary>
    public interface ICommand<TResponse> : IRequest<Result<TResponse>> where TResponse : class
    {
        IBaseEntity ToEntity() => throw new NotSupportedException();
    }

    public interface ICommand : IRequest<Result>
    {
        IBaseEntity ToEntity() => throw new NotSupportedException();
    }


    /// <summary>
    /// Multi-entity variants map one command to a list of entities.
    /// </summary>
    public interface ICommandMultiple : IRequest<Result>
    {
        List<IBaseEntity> ToEntities() => throw new NotSupportedException();
    }




    public interface ICommandMultiple<TResponse> : IRequest<Result<TResponse>> where TResponse : class
    {
        List<IBaseEntity> ToEntities() => throw new NotSupportedException();
    }

    /// <summary>
    /// Queries only read, so they carry no entity mapping.
    /// </summary>
    public interface IQuery<TResponse> : IRequest<Result<TResponse>> where TResponse : class
    {
    }

}
