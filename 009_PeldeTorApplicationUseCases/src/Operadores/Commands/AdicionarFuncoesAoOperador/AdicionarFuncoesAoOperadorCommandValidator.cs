/*
 * Validates a request to assign functions to an operator with three asynchronous FluentValidation
 * rules. The current operator must hold include permission on the Operadores function, every
 * requested function id must exist, and the target operator id must exist. Each failure is
 * reported at error severity.
 */
using FluentValidation;
using PeldeTor.Domain.DomainErrors.Errors.Operadores;
using PeldeTor.Domain.DomainMessages.Errors.Funcoes;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarFuncoesAoOperador
{
    public class AdicionarFuncoesAoOperadorCommandValidator : AbstractValidator<AdicionarFuncoesAoOperadorCommand>
    {
        public AdicionarFuncoesAoOperadorCommandValidator(IOperadoresRepository operadoresRepository, IFuncoesRepository funcoesRepository)
        {
            // The message argument is built once, when the validator is constructed, from the
            // operator that GetOperador returns at that moment.
            RuleFor(f => f)
                .MustAsync(async (funcoes, _) =>
                {
                    return
                        await operadoresRepository.VerificarPermissaoIncluirAsync(FuncoesEnum.Operadores);
                })
                .WithMessage(OperadoresErrors.OperadorNaoPodeAtribuirFuncoes(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // The message calls FuncoesInvalidasAsync again to list the ids that failed this
            // check.
            RuleFor(f => f.funcoes)
                .MustAsync(async (funcoes, _) =>
                {
                    return
                        (await funcoesRepository.FuncoesInvalidasAsync(
                                                 funcoes.Select(f => f.id_Funcao).ToList())
                                                ).Count == 0;
                })
                .WithMessage(f => FuncoesErrors.FuncoesNaoExistem(
                                         funcoesRepository.FuncoesInvalidasAsync(f.funcoes.Select(a => a.id_Funcao).ToList()).Result)
                            ).WithSeverity(Severity.Error);

            // Passes when at least one stored operator has this id.
            RuleFor(f => f.ID_Operador).MustAsync(async (ID_Operador, _) =>
            {
                return
                    await operadoresRepository.AnyAsync(o => o.id_Operador == ID_Operador, _);
            })
            .WithMessage(f => OperadoresErrors.OperadorIDNaoEncontrado(f.ID_Operador))
            .WithSeverity(Severity.Error);
        }
    }
}
