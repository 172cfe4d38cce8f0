/*
 * Base for handlers that build one Result<TDomain>, created empty in the constructor.
 */
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Abstractions
{
    internal abstract class BaseHandler<TDomain>
    {
        public BaseHandler()
        {
            Result = new Result<TDomain>();
        }
        protected Result<TDomain> Result { get; set; }
    }
}
