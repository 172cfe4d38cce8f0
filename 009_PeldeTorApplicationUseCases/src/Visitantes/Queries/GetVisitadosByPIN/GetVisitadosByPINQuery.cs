/*
 * Returns the employees a visitor is linked to. The validator only checks that the operator may
 * read visitors. The handler then passes the PIN to the repository and always reports success.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Models.Pessoas;
using PeldeTor.Domain.Shared;
using AllOperadorErrors = PeldeTor.Domain.DomainErrors.Errors.Operadores.OperadoresErrors;
using AllVisitantesErrors = PeldeTor.Domain.DomainMessages.Errors.Pessoas.VisitantesErrors;


namespace PeldeTor.Application.Use_Cases.Visitantes.Queries.GetVisitadosByPIN
{
    public class GetVisitadosByPINQuery :IQuery<List<Funcionario>>
    {
        public string? PIN { get; set; }
    }

    internal class GetVisitadosByPINQueryHandler : BaseHandler<List<Funcionario>>, IQueryHandler<GetVisitadosByPINQuery, List<Funcionario>>
    {
        private readonly IVisitantesRepository _visitantesRepository;

        public GetVisitadosByPINQueryHandler(IVisitantesRepository visitantesRepository)
        {
            _visitantesRepository = visitantesRepository;
        }

        /// <summary>
        /// Sets Sucesso and status 200 whatever the repository returns, including an empty or null
        /// list. An unknown PIN therefore does not produce an error here. A null PIN reaches the
        /// repository unchanged because of the null-forgiving operator.
        /// </summary>
        public async Task<Result<List<Funcionario>>> Handle(GetVisitadosByPINQuery request, CancellationToken cancellationToken)
        {
            var pessoa = await _visitantesRepository.GetVisitadosByPINAsync(request.PIN!, cancellationToken);

            Result.Dados = pessoa;
            Result.Sucesso = true;
            Result.StatusCode = 200;

            return Result;
        }
    }

    /// <summary>
    /// The PIN itself is not validated. The only rule is the read permission for
    /// PESSOAS_VISITANTES.
    /// </summary>
    public class GetVisitadosByPINQueryValidator : AbstractValidator<GetVisitadosByPINQuery>
    {
        public GetVisitadosByPINQueryValidator(IOperadoresRepository operadoresRepository)
        {
            RuleFor(p => p).MustAsync(async (GetVisitadosByPINQuery pessoa, CancellationToken _) =>
            {
                return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.PESSOAS_VISITANTES);
            }).WithMessage(AllVisitantesErrors.NaoPodeLerVisitantes(operadoresRepository.GetOperador()));
        }
    }
}
