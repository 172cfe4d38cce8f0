/*
 * Validator for the on/off command; it declares no rules, so every request passes.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.EquipamentoOnOff
{
    public class EquipamentoOnOffCommandValidator : AbstractValidator<EquipamentoOnOffCommand>
    {
        public EquipamentoOnOffCommandValidator()
        {
        }
    }
}
