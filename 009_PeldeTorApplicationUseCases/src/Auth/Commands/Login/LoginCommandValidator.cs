/*
 * Validates a login in two stages. An async rule requires exactly one operator whose name equals
 * the given user. When that lookup stored the operator, further rules require a case-insensitive
 * name match with ind_Ativo equal to 1, and a password that the cryptography service matches
 * against the stored dsc_Senha.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Application.Use_Cases.Auth.Commands.Login
{
    public class LoginCommandValidator : AbstractValidator<LoginCommand>
    {
        /// <summary>
        /// Set by the first rule's lookup and read by the When condition and the later rules, so
        /// those rules depend on the async rule running first.
        /// </summary>
        private Operador _operador;
        public LoginCommandValidator(IOperadoresRepository operadoresRepository, ICriptografiaService criptografiaService)
        {
            RuleFor(l => l.usuario)
                .MustAsync(async (usuario, _) =>
                {
                    var operador = await operadoresRepository.QueryAsync(o => o.dsc_Nome == usuario, _);
                    if (operador.Count == 1)
                    {
                        _operador = operador.First();
                    }
                    return operador.Count == 1;
                })
                .WithMessage(l => OperadoresErrors.OperadorNaoEncontrado(l.usuario));

            When(l => _operador != null, delegate
            {
                RuleFor(l => l.usuario)
                    .Must(usuario => _operador.dsc_Nome.ToUpper() == usuario.ToUpper() && _operador.ind_Ativo == 1)
                    .WithMessage(l => OperadoresErrors.OperadorNaoHabilitado(l.usuario));

                RuleFor(l => l.senha)
                    .Must(senha => criptografiaService.Comparar(senha, _operador.dsc_Senha))
                    .WithMessage(OperadoresErrors.OperadorSenhaIncorreta());
            });
        }
    }
}
