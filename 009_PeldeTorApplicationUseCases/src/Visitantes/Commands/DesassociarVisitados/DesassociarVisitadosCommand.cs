/*
 * Removes links between one visitor and a list of host PINs. The validator checks the change
 * permission and that the visitor and every host PIN exist as people. The handler then queries the
 * matching links and gives them to the inherited delete-multiple handler to remove.
 */
using System.Transactions;
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Interfaces.Repositories;
using AllOperadorErrors = PeldeTor.Domain.DomainErrors.Errors.Operadores.OperadoresErrors;
using AllVisitantesErrors = PeldeTor.Domain.DomainMessages.Errors.Pessoas.VisitantesErrors;
using AllPessoasErrors = PeldeTor.Domain.DomainMessages.Errors.Pessoas.PessoasErrors;

namespace PeldeTor.Application.Use_Cases.Visitantes.Commands.DesassociarVisitados
{
    public record DesassociarVisitadosCommand : ICommandMultiple
    {
        public string? PINVisitante { get; set; }
        public List<string>? PINsVisitados { get; set; }
    }

    internal class DesassociarVisitadosCommandHandler : DeleteMultipleHandler<VisitanteVisitado, DesassociarVisitadosCommand, IVisitanteVisitadoRepository>
    {
        /// <summary>
        /// The same repository interface is injected twice. One instance goes to the base class and
        /// this one is used for the selection query below.
        /// </summary>
        private readonly IVisitanteVisitadoRepository _visitanteVisitadoRepository;
        public DesassociarVisitadosCommandHandler(IVisitanteVisitadoRepository repository, IVisitanteVisitadoRepository visitanteVisitadoRepository)
                        : base(repository, AllPessoasErrors.NenhumaPessoaEncontrada)
        {
            _visitanteVisitadoRepository = visitanteVisitadoRepository;
        }

        public async override Task<Domain.Shared.Result> Handle(DesassociarVisitadosCommand request, CancellationToken cancellationToken)
        {
            // Selects links for this visitor whose host PIN is in the list; PINs with no existing
            // link are silently ignored. The validator refuses a null PINsVisitados.
            var entities = await _visitanteVisitadoRepository.QueryAsync(v => v.dsc_PINVisitante == request.PINVisitante && request.PINsVisitados!.Contains(v.dsc_PINVisitado), cancellationToken);

            // _entities is inherited. It is assigned before the base Handle runs, so the base call
            // works on the links selected here, not on anything derived from the request itself.
            _entities = entities;

            return await base.Handle(request, cancellationToken);
        }
    }

    public class DesassociarVisitadosCommandValidator : AbstractValidator<DesassociarVisitadosCommand>
    {
        public DesassociarVisitadosCommandValidator(IOperadoresRepository operadoresRepository, IPessoasRepository pessoasRepository)
        {
            RuleFor(p => p).MustAsync(async (DesassociarVisitadosCommand pessoa, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.PESSOAS_VISITANTES);
            }).WithMessage(AllVisitantesErrors.NaoPodeAlterarVisitantes(operadoresRepository.GetOperador()));

            // Both the visitor PIN and the host PINs are checked only as existing people through
            // IPessoasRepository. Their role is not checked, unlike the association validator,
            // which requires a visitor and employees.
            RuleFor(p => p.PINVisitante)
                .MustAsync(async (string PIN, CancellationToken _) => await pessoasRepository.GetByIdAsync(PIN, _) is not null)
                .WithMessage((p => PessoasErrors.PessoaNaoEncontrada(p.PINVisitante)));

            RuleFor(p => p.PINsVisitados).NotNull();

            // Each host PIN must exist. A PIN that exists but has no link to this visitor passes
            // validation and is simply not matched by the handler's query.
            RuleForEach(p => p.PINsVisitados)
                .MustAsync(async (string PIN, CancellationToken _) => await pessoasRepository.GetByIdAsync(PIN, _) is not null)
                .WithMessage((p, id) => PessoasErrors.PessoaNaoEncontrada(id));
        }
    }
}
