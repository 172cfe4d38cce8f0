/*
 * Generic update handler. It uses _entity if a subclass set it, and otherwise loads the entity by
 * the request's ID. A missing entity gives the built error message and status 404. Otherwise the
 * entity is merged with the command's mapped entity, passed to the repository's Update, and
 * returned with status 200 and Sucesso set.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Application.Validation;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Abstractions
{
    internal abstract partial class UpdateHandler<TDomain, TCommand, TRepository> : BaseHandler<TDomain>, ICommandHandler<TCommand, TDomain>
        where TDomain : BaseEntity
        where TCommand : ICommand<TDomain>
        where TRepository : IBaseRepository<TDomain>
    {
        protected delegate string MensagemErroDeleagte(object id);
        /// <summary>
        /// Built from the constructor's function, which receives the request ID that was not found.
        /// </summary>
        protected MensagemErroDeleagte _mensagemErro;
        protected TDomain? _entity;
        protected readonly TRepository _repository;

        protected UpdateHandler(TRepository repository, Func<object, string> errorMensagem)
        {
            _repository = repository;
            _mensagemErro = new MensagemErroDeleagte(errorMensagem);
        }

        public virtual async Task<Result<TDomain>> Handle(TCommand request, CancellationToken cancellationToken)
        {
            // ID is read through dynamic, so a command without an ID property fails only at
            // runtime, with a binder exception.
            dynamic entity = _entity ?? await _repository.GetByIdAsync(((dynamic)request).ID, cancellationToken);

            if (entity == null)
            {
                AddError(_mensagemErro(((dynamic)request).ID));
                Result.StatusCode = StatusCodes.Status404NotFound;

                return Result;
            }

            // ToEntity's default implementation throws NotSupportedException, so TCommand must
            // override it.
            _repository.Update((TDomain)entity.Update((TDomain)request.ToEntity()));

            Result.Dados = entity;

            Result.StatusCode = StatusCodes.Status200OK;
            Result.Sucesso = true;

            return Result;
        }
    }
}
