/*
 * Validator with no rules, so every AceitouTermoCommand passes validation, PIN included.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.Pessoas.Commands.AceitouTermo;
public class AceitouTermoCommandValidator : AbstractValidator<AceitouTermoCommand>
{
    public AceitouTermoCommandValidator()
    {
    }
}
