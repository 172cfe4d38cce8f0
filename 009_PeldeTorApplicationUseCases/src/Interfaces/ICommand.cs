using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Interfaces
{
    /// <summary>
    /// Commands returning a typed Result; ToEntity maps the command onto a domain entity.
    /// </summary>
    public interface ICommand<TResponse> : IRequest<Result<TResponse>> where TResponse : class
    {
        IBaseEntity ToEntity();
    }

    public interface ICommand : IRequest<Result>
    {
        IBaseEntity ToEntity();
    }


    /// <summary>
    /// Multi-entity variants map one command to a list of entities.
    /// </summary>
    public interface ICommandMultiple : IRequest<Result>
    {
        List<IBaseEntity> ToEntities();
    }




    public interface ICommandMultiple<TResponse> : IRequest<Result<TResponse>> where TResponse : class
    {
        List<IBaseEntity> ToEntities();
    }

}
