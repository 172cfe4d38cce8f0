using FluentValidation;
using MediatR;

using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Pessoas;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Funcionarios.Queries.GetVisitantesByPIN
{
    /// <summary>
    /// Representa a query de todos os visitantes associados com um funcionario via o PIN recebido
    /// </summary>
    public class GetVisitantesByPINQuery : IQuery<List<Visitante>>
    {
        /// <summary>
        /// PIN do funcionario a ter visitantes pesquisados
        /// </summary>
        public string PIN { get; set; }
    }

    /// <summary>
    /// Handler que processa a query de todos os visitantes associados com um PIN recebido
    /// </summary>
    internal class GetVisitantesByPINQueryHandler : BaseHandler<List<Visitante>>, IQueryHandler<GetVisitantesByPINQuery, List<Visitante>>
    {
        /// <summary>
        /// Visitor lookup goes through the employee repository, keyed by the employee's PIN.
        /// </summary>
        private readonly IFuncionariosRepository _funcionariosRepository;

        /// <summary>
        /// Construtor do GetVisitantesByPINQueryHandler
        /// </summary>
        /// <param name="funcionariosRepository">Endereço da interface que deve ser chamada para realizar a consulta</param>
        public GetVisitantesByPINQueryHandler(IFuncionariosRepository funcionariosRepository) : base()
        {
            _funcionariosRepository = funcionariosRepository;
        }

        /// <param name="request">Parametro de toda querie</param>
        /// <param name="cancellationToken">Um token de segurança que permite cancelar a operação</param>
        /// <returns>Retorna uma lista de Visitante e se foi realizado com sucesso</returns>
        public async Task<Result<List<Visitante>>> Handle(GetVisitantesByPINQuery request, CancellationToken cancellationToken)
        {
            // The PIN is passed as received. Only the validator's permission rule runs before
            // this, with no check that the employee exists.
            var visitantes = await _funcionariosRepository.GetVisitantesByPINAsync(request.PIN, cancellationToken);
            // An empty list is still returned with success and status 200; there is no not-found
            // branch here.
            Result.Dados = visitantes;
            Result.Sucesso = true;
            Result.StatusCode = 200;

            return Result;
        }
    }

    /// <summary>
    /// Validador que checa a query de todos os visitantes associados com um PIN recebido
    /// </summary>
    public class GetVisitantesByPINQueryValidator : AbstractValidator<GetVisitantesByPINQuery>
    {
        /// <summary>
        /// Construtor do GetVisitantesByPINQueryValidator
        /// </summary>
        /// <param name="operadoresRepository">Endereço da interface de operadores Repository</param>
        public GetVisitantesByPINQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Listing visitors needs read permission on the Pessoas area, not a permission
            // specific to employees.
            RuleFor(p => p)
                .MustAsync(async (pessoa, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Pessoas))
                .WithMessage(PessoasErrors.NaoPodeLerPessoas(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
