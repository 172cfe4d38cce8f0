/*
 * Answers a by-ID query by loading the entity from the repository: a found entity fills the
 * inherited Result with status 200, and a missing one records an error message with status 404.
 */
using MediatR;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Use_Cases.Interfaces;
namespace PeldeTor.Application.Abstractions
{
   internal abstract class GetByIDHandler<TDomain, TQuery, TRepository>
      : BaseHandler<TDomain>, IQueryHandler<TQuery, TDomain>
      where TDomain : BaseEntity
      where TQuery : IQuery<TDomain>
      where TRepository : IBaseRepository<TDomain>
   {
      protected MensagemErroDeleagte _mensagemErro;
      protected readonly TRepository _repository;
      public GetByIDHandler(TRepository repository, Func<dynamic, string> errorMensagem)
      {
         _repository = repository;
         _mensagemErro = new MensagemErroDeleagte(errorMensagem);
      }
      public virtual async Task<Result<TDomain>> Handle(TQuery request, CancellationToken cancellationToken)
      {
         // The query's ID is read through dynamic at runtime, so TQuery needs an ID property, or
         // the call fails at run time.
         dynamic dados = await _repository.GetByIdAsync(((dynamic)request).ID, cancellationToken);
         if (dados == null)
         {
            // The message function receives the ID that was not found.
            AddError(_mensagemErro(((dynamic)request).ID));
            Result.StatusCode = 404;
            return Result;
         }
         Result.Dados = dados;
         Result.StatusCode = 200;
         Result.Sucesso = true;
         return Result;
      }
      protected delegate string MensagemErroDeleagte(dynamic id);
   }
}
