using FluentValidation;
using MediatR;

using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Funcionarios.Commands.DesassociarVisitantes
{
    /// <summary>
    /// Representa o comando para desassociar uma um ou varios visitantes de um funcionario
    /// </summary>
    public record DesassociarVisitantesCommand : ICommandMultiple
    {
        /// <summary>
        /// PIN of the employee being visited; it is the same for every link in the request.
        /// </summary>
        public string PINVisitado { get; set; }
        /// <summary>
        /// One link per visitor PIN, each paired with PINVisitado.
        /// </summary>
        public List<string> PINsVisitantes { get; set; }

        public List<IBaseEntity> ToEntities()
        {
            // Builds one link entity per visitor PIN; the validator refuses a null PINsVisitantes.
            return PINsVisitantes.Select(p => VisitanteVisitado.Create(p, PINVisitado)).Cast<IBaseEntity>().ToList();
        }
    }

    /// <summary>
    /// Handler que processa o comando de remover um ou varios visitantes de um funcionario
    /// </summary>
    internal class DesassociarVisitantesCommandHandler : DeleteMultipleHandler<VisitanteVisitado, DesassociarVisitantesCommand, IVisitanteVisitadoRepository>
    {
        /// <summary>
        /// Used to load the stored links before the base handler runs.
        /// </summary>
        private readonly IVisitanteVisitadoRepository _visitanteVisitadoRepository;

        /// <summary>
        /// Construtor do DesassociarVisitantesCommandHandler
        /// </summary>
        /// <param name="repository">Endereço da interface que deve ser chamada para realizar a consulta</param>
        /// <param name="visitanteVisitadoRepository">Endereço da interface que deve ser chamada para realizar a inserção</param>
        public DesassociarVisitantesCommandHandler(IVisitanteVisitadoRepository repository, IVisitanteVisitadoRepository visitanteVisitadoRepository)
            : base(repository, PessoasErrors.NenhumaPessoaEncontrada)
        {
            _visitanteVisitadoRepository = visitanteVisitadoRepository;
        }

        /// <param name="request">Parametro de todo comando</param>
        /// <param name="cancellationToken">Um token de segurança que permite cancelar a operação</param>
        /// <returns>Retorna se a operação foi realizada com sucesso</returns>
        public async override Task<Result> Handle(DesassociarVisitantesCommand request, CancellationToken cancellationToken)
        {
            // Replaces the entities with the stored rows that match both the visited PIN and a
            // listed visitor PIN. PINs with no stored link add nothing, and an empty list matches
            // no rows.
            _entities = await _visitanteVisitadoRepository.QueryAsync(
                v => v.dsc_PINVisitado == request.PINVisitado && request.PINsVisitantes.Contains(v.dsc_PINVisitante),
                cancellationToken);

            // The base handler runs only after _entities holds the loaded rows, so this assignment
            // must come first.
            return await base.Handle(request, cancellationToken);
        }
    }

    /// <summary>
    /// Validador que checa o comando de desassociar um ou varios visitantes de um funcionario
    /// </summary>
    public class DesassociarVisitantesCommandValidator : AbstractValidator<DesassociarVisitantesCommand>
    {
        /// <summary>
        /// Construtor do DesassociarVisitantesCommandValidator
        /// </summary>
        /// <param name="operadoresRepository">Endereço da interface do operadores Repository</param>
        /// <param name="pessoasRepository">Endereço da interface do pessoa Repository</param>
        public DesassociarVisitantesCommandValidator(IOperadoresRepository operadoresRepository, IPessoasRepository pessoasRepository)
        {
            // Unlinking needs change permission on the Pessoas area.
            RuleFor(p => p)
                .MustAsync(async (pessoa, _) => await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Pessoas))
                .WithMessage(PessoasErrors.NaoPodeAlterarPessoas(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // Only checks that the person exists, not that they are an employee.
            RuleFor(p => p.PINVisitado)
                .MustAsync(async (PIN, _) => await pessoasRepository.GetByIdAsync(PIN, _) is not null)
                .WithMessage(p => PessoasErrors.PessoaNaoEncontrada(p.PINVisitado))
                .WithSeverity(Severity.Error);

            RuleFor(p => p.PINsVisitantes).NotNull();

            // Each visitor PIN must exist as a person. Each missing PIN gives its own error, with
            // that PIN in the message.
            RuleForEach(p => p.PINsVisitantes)
                .MustAsync(async (PIN, _) => await pessoasRepository.GetByIdAsync(PIN, _) is not null)
                .WithMessage((p, id) => PessoasErrors.PessoaNaoEncontrada(id))
                .WithSeverity(Severity.Error);
        }
    }
}
