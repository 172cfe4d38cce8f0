/*
 * Registers a validator for TratarEventosDahuaCommand that defines no rules, so every command
 * passes.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Acessos.Commands.TratarAcessoDahua
{
    public class TratarEventosDahuaCommandValidator : AbstractValidator<TratarEventosDahuaCommand>
    {
        public TratarEventosDahuaCommandValidator()
        {
        }
    }
}
