/*
 * Declares no rules, so every people-count command passes validation.
 */
using FluentValidation;

namespace PeldeTor.Application.Use_Cases.EquipamentosFaciais.Commands.AtualizarQuantidadePessoas
{
    public class AtualizarQuantidadePessoasCommandValidator : AbstractValidator<AtualizarQuantidadePessoasCommand>
    {
        public AtualizarQuantidadePessoasCommandValidator()
        { }
    }
}
