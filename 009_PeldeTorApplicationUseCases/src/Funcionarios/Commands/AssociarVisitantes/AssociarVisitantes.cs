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
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Funcionarios.Commands.AssociarVisitantes
{
    /// <summary>
    /// Representa o comando para associar um ou varios visitantes em um determinado funcionario
    /// </summary>
    public record AssociarVisitantesCommand : ICommandMultiple<List<VisitanteVisitado>>
    {
        /// <summary>
        /// PIN of the employee receiving the visitors.
        /// </summary>
        public string PINVisitado { get; set; }
        public List<string> PINsVisitantes { get; set; }

        public List<IBaseEntity> ToEntities()
        {
            // One new link per visitor PIN; duplicate PINs in the list give duplicate entities.
            return PINsVisitantes.Select(p => VisitanteVisitado.Create(p, PINVisitado)).Cast<IBaseEntity>().ToList();
        }
    }

    /// <summary>
    /// Handler que processa o comando de associar um ou varios visitantes em um determinado funcionario
    /// </summary>
    internal class AssociarVisitantesCommandHandler : CreateMultipleHandler<VisitanteVisitado, AssociarVisitantesCommand, IVisitanteVisitadoRepository>
    {
        /// <summary>
        /// Construtor do AssociarVisitantesCommandHandler
        /// </summary>
        /// <param name="repository">Endereço da interface que deve ser chamada para realizar as operações</param>
        public AssociarVisitantesCommandHandler(IVisitanteVisitadoRepository repository) : base(repository)
        {
        }
    }

    /// <summary>
    /// Validador que checa o comando de associar um ou varios visitantes em um determinado funcionario
    /// </summary>
    public class AssociarVisitantesCommandValidator : AbstractValidator<AssociarVisitantesCommand>
    {
        /// <summary>
        /// Set inside the employee rule and read by its message. It chooses between the not-found
        /// and already-linked errors.
        /// </summary>
        private bool _NotFound = true;
        /// <summary>
        /// Visitor PINs already linked, filled by the employee rule for the error message.
        /// </summary>
        private List<string> _PINs = new List<string>();

        /// <summary>
        /// Construtor do AssociarVisitantesCommandValidator
        /// </summary>
        /// <param name="operadoresRepository">Endereço da interface do operadores Repository</param>
        /// <param name="funcionariosRepository">Endereço da interface do Funcionarios Repository</param>
        /// <param name="visitantesRepository">Endereço da interface do Visitantes Repository</param>
        public AssociarVisitantesCommandValidator(
            IOperadoresRepository operadoresRepository,
            IFuncionariosRepository funcionariosRepository,
            IVisitantesRepository visitantesRepository)
        {
            // Linking needs change permission on the Pessoas area.
            RuleFor(p => p)
                .MustAsync(async (pessoa, _) => await operadoresRepository.VerificarPermissaoAlterarAsync(FuncoesEnum.Pessoas))
                .WithMessage(PessoasErrors.NaoPodeAlterarPessoas(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);

            // A single rule covers two failures: the employee is missing, or some visitors are
            // already linked. The flags above tell the message which one happened.
            RuleFor(p => p)
                .MustAsync(async (request, _) =>
                {
                    Funcionario funcionario = await funcionariosRepository.GetFuncionarioByPINAsync(request.PINVisitado, _);

                    // Returning before the flag is cleared makes the message report "not found".
                    if(funcionario == null) return false;

                    // From here on, any failure is reported as already-linked.
                    _NotFound = false;

                    // Garantir que o funcionario não tenha o visitante já associado
                    if(funcionario.Visitantes != null)
                    {
                        // The visitors already linked to this employee whose PIN is also in the
                        // request.
                        List<Visitante> visitantesAtivos = funcionario.Visitantes.Where(v => request.PINsVisitantes?.Contains(v.PIN) == true)?.ToList();

                        if(visitantesAtivos.Any())
                        {
                            // These PINs are listed in the already-linked message.
                            _PINs = visitantesAtivos.Select(v => v.PIN).ToList();
                            return false;
                        }
                    }

                    // Also reached when the employee has no visitor collection at all.
                    return true;
                })
                .WithMessage(p => _NotFound ? FuncionariosErrors.NaoEncontradoOUNaoEFuncionario(p.PINVisitado) : FuncionariosErrors.JaEstaAssociado(p.PINVisitado, _PINs))
                .WithSeverity(Severity.Error);

            RuleFor(p => p.PINsVisitantes).NotNull();

            // Each PIN must resolve to a visitor, which rejects people who exist but are not
            // visitors.
            RuleForEach(p => p.PINsVisitantes)
                .MustAsync(async (PIN, _) => await visitantesRepository.GetVisitanteByPINAsync(PIN, _) is not null)
                .WithMessage((p, id) => VisitantesErrors.NaoEncontradoOUNaoEVisitante(id))
                .WithSeverity(Severity.Error);
        }
    }
}
