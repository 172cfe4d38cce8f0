/*
 * Base for validators that share an IUnitOfWork passed to the constructor and kept in a protected
 * field.
 */
using PeldeTor.Domain.Interfaces.Repositories;
using FluentValidation;

namespace PeldeTor.Application.Validation
{
    public class BaseValidator
    {
        protected readonly IUnitOfWork _uow;

        public BaseValidator(IUnitOfWork uow)
        {
            _uow = uow;
        }
    }
}
