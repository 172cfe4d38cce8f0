/*
 * Validates a password reset for the logged-in operator. The current password must match the
 * stored one, and the new password must equal its confirmation. When the app settings ask for
 * strong passwords, the decrypted new password must also pass a complexity pattern.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.RedefinirSenhaOperador
{
    public class RedefinirSenhaCommandValidator : AbstractValidator<RedefinirSenhaCommand>
    {
        public RedefinirSenhaCommandValidator(IOperadoresRepository operadoresRepository, ICriptografiaService criptografiaService, IAppSettingsService appSettingsService)
        {
            RuleFor(o => o.senhaAtual).MustAsync(async (senha, _) => {
                // The stored dsc_Senha is compared directly with senhaAtual, so senhaAtual has to
                // arrive in the same form as the stored value.
                return await operadoresRepository.AnyAsync(o => o.id_Operador == operadoresRepository.GetOperadorID() && o.dsc_Senha == senha, _);
            }).WithMessage(OperadoresErrors.OperadorSenhaIncorreta()).WithSeverity(Severity.Error);

            // The first lambda parameter is the whole command, which lets this rule compare
            // senhaNova with senhaNovaConfirmar.
            RuleFor(o => o.senhaNovaConfirmar).Must((senhas,_) => {
                return senhas.senhaNova == senhas.senhaNovaConfirmar;
            }).WithMessage(OperadoresErrors.OperadorSenhasNaoSaoIguais()).WithSeverity(Severity.Error);

            // requerSenhaForte is checked for each validation, not once at construction.
            When(o => appSettingsService.requerSenhaForte(), ()=> {

                RuleFor(o => o.senhaNova).Must((senha, _) => {
                    // senhaNova is decrypted before matching. The pattern needs a lowercase
                    // letter, an uppercase letter, a digit, one of #$@!%&*? and at least six
                    // characters, so "Abc12#" passes and "abc12#" fails.
                    return System.Text.RegularExpressions.Regex.Match(criptografiaService.Descriptografar(senha.senhaNova), "^(?=.*[a-z])(?=.*[A-Z])(?=.*\\d)(?=.*[#$@!%&*?]).{6,}$").Success;
                }).WithMessage(OperadoresErrors.OperadorSenhaNaoAtendeOsRequisitosMinimos()).WithSeverity(Severity.Error);
            });
        }
    }
}
