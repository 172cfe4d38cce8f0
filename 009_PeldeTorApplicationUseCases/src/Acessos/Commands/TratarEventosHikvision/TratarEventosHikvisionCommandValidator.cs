/*
 * Registers no rules for the Hikvision events command, so FluentValidation accepts every instance.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.TratarEventosHikvision
{
    public class TratarEventosHikvisionCommandValidator : AbstractValidator<TratarEventosHikvisionCommand>
    {
        public TratarEventosHikvisionCommandValidator()
        {

        }
    }
}
