using FluentValidation;
using MediatR;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Feriados;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Feriados.Queries.GetAllFeriados
{
    /// <summary>
    /// representa a query de buscar todos os feriados
    /// </summary>
    public record GetAllFeriadosQuery : IQuery<List<Feriado>>;

    /// <summary>
    /// Handler que processa a querie de todos os feriados
    /// </summary>
    internal class GetAllFeriadosQueryHandler : GetAllHandler<Feriado, GetAllFeriadosQuery, IFeriadosRepository>
    {

        /// <summary>
        /// Construtor do GetAllferiadosHandler
        /// </summary>
        /// <param name="repository">Endereço da interface que deve ser chamada para realizar a consulta</param>
        public GetAllFeriadosQueryHandler(IFeriadosRepository repository) : base(repository, FeriadosErrors.NenhumferiadoEncontrado)
        {

        }
    }

    /// <summary>
    /// Validador que checa a querie de todos os feriados
    /// </summary>
    public class GetAllFeriadosQueryValidator : AbstractValidator<GetAllFeriadosQuery>
    {
        /// <param name="operadoresRepository">Endereço da interface que deve ser chamada para realizar a consulta</param>
        public GetAllFeriadosQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Listing holidays needs read permission on the Feriados area.
            RuleFor(o => o)
                .MustAsync(async (operador, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Feriados))
                .WithMessage(FeriadosErrors.NaoPodeDeletarferiados(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
