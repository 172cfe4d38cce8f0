/*
 * Links one visitor PIN to a list of host PINs. The validator checks several things: the operator
 * may change visitors, the visitor exists, the visitor is not already linked to any requested
 * host, and every host PIN belongs to an employee. Once those pass, the inherited create-multiple
 * handler stores the entities built by ToEntities.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Pessoas;
using AllOperadorErrors = PeldeTor.Domain.DomainErrors.Errors.Operadores.OperadoresErrors;
using AllVisitantesErrors = PeldeTor.Domain.DomainMessages.Errors.Pessoas.VisitantesErrors;
using AllPessoasErrors = PeldeTor.Domain.DomainMessages.Errors.Pessoas.PessoasErrors;
using AllFuncionariosErrors = PeldeTor.Domain.DomainMessages.Errors.Pessoas.FuncionariosErrors;

namespace PeldeTor.Application.Use_Cases.Visitantes.Commands.AssociarVisitados
{
    public record AssociarVisitadosCommand : ICommandMultiple<List<VisitanteVisitado>>
    {
        public string? PINVisitante { get; set; }
        public List<string>? PINsVisitados { get; set; }

        /// <summary>
        /// Builds one VisitanteVisitado per host PIN, each paired with the same visitor PIN. It
        /// relies on the validator having rejected a null list. Duplicate PINs in the list produce
        /// duplicate entities.
        /// </summary>
        public List<IBaseEntity> ToEntities()
        {
            return PINsVisitados!.Select(p => VisitanteVisitado.Create(PINVisitante!, p)).Cast<IBaseEntity>().ToList();
        }
    }

    /// <summary>
    /// Has no members of its own. Creation is done entirely by CreateMultipleHandler with the given
    /// repository.
    /// </summary>
    internal class AssociarVisitadosCommandHandler : CreateMultipleHandler<VisitanteVisitado, AssociarVisitadosCommand, IVisitanteVisitadoRepository>
    {
        public AssociarVisitadosCommandHandler(IVisitanteVisitadoRepository repository) : base(repository)
        {
        }
    }

    public class AssociarVisitadosCommandValidator : AbstractValidator<AssociarVisitadosCommand>
    {
        /// <summary>
        /// These two fields are written by the second rule's lambda and read by its message
        /// builder. They pick which error text is shown. _NotFound stays true unless a visitor was
        /// found.
        /// </summary>
        private bool _NotFound = true;
        private List<string> _PINs = new List<string>();
        public AssociarVisitadosCommandValidator(IOperadoresRepository operadoresRepository, IVisitantesRepository visitantesRepository,IFuncionariosRepository funcionariosRepository)
        {
            RuleFor(p => p).MustAsync(async (AssociarVisitadosCommand pessoa, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.PESSOAS_VISITANTES);
            }).WithMessage(AllVisitantesErrors.NaoPodeAlterarVisitantes(operadoresRepository.GetOperador()));

            RuleFor(p => p).MustAsync(async (AssociarVisitadosCommand request, CancellationToken _) =>
            {
                var visitante = await visitantesRepository.GetVisitanteByPINAsync(request.PINVisitante!,_);
                
                if (visitante is null)
                {
                    return false;
                }

                _NotFound = false;

                // Intersects the visitor's current employees with the requested PINs. For example,
                // a visitor linked to A and B with a request for B and C gives [B], so _PINs
                // becomes [B] and the rule fails with JaEstaAssociado.
                var contains = visitante.Funcionarios?.Where(v => request.PINsVisitados?.Contains(v.PIN) == true).ToList();

                if (contains is not null && contains.Any())
                {
                    _PINs = contains.Select(v => v.PIN).ToList();

                    return false;
                }

                return true;
            }).WithMessage(p => _NotFound ? AllVisitantesErrors.NaoEncontradoOUNaoEVisitante(p.PINVisitante!) : AllVisitantesErrors.JaEstaAssociado(p.PINVisitante!, _PINs));

            RuleFor(p => p.PINsVisitados).NotNull();

            // Each requested PIN must resolve to an employee. The message callback receives the
            // failing PIN as its second argument.
            RuleForEach(p => p.PINsVisitados)
                .MustAsync(async (string PIN, CancellationToken _) => await funcionariosRepository.GetFuncionarioByPINAsync(PIN,_) is not null)
                .WithMessage((p, id) => AllFuncionariosErrors.NaoEncontradoOUNaoEFuncionario(id));

        }
    }
}
