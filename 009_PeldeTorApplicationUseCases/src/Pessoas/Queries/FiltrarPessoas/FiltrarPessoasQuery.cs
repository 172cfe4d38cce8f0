/*
 * Defines a cached, paged person search: the query record carries optional filters plus start and
 * limit, and the handler forwards them to the person repository and wraps the returned list and
 * count in a successful result. The validator requires permission to read persons and, when a card
 * type list is given, checks its format. Through ICachedQuery the query exposes a prefixed Key and
 * a three-minute ExpirationTime.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Interfaces;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Cartoes;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Pessoas.Queries;

namespace PeldeTor.Application.Use_Cases.Pessoas.Queries.FiltrarPessoas
{
    public record FiltrarPessoasQuery : IQuery<List<Pessoa>>, ICachedQuery
    {
        // INICIALIZADORES
        public FiltrarPessoasQuery(string cacheKey)
        {
            this.cacheKey = cacheKey;
            // For example, cacheKey "abc" gives the key "FiltrarPessoas-abc".
            Key = "FiltrarPessoas-" + cacheKey;
            ExpirationTime = TimeSpan.FromMinutes(3);
        }

        public string cacheKey { get; init; }

        public TipoFiltroEnum? tipoFiltro;

        public int? visitantes;

        public string? filtro;

        public int? categoria;

        public int? empresa;

        public int? departamento;

        public int? area;

        public int start;

        public int limit;

        public bool? cartao;

        /// <summary>
        /// Semicolon-separated card type ids, such as "1;3", each of which the validator requires
        /// to be from 1 to 4.
        /// </summary>
        public string? tipoCartao;

        public bool? foto;

        public string Key { get; }

        public TimeSpan? ExpirationTime { get; }

        /// <summary>
        /// Deconstructs only cacheKey; none of the filter fields are included.
        /// </summary>
        public void Deconstruct(out string cacheKey)
        {
            cacheKey = this.cacheKey;
        }
    }


    internal class FiltrarPessoasQueryHandler : BaseHandler<List<Pessoa>>, IQueryHandler<FiltrarPessoasQuery, List<Pessoa>>
    {
        private readonly IPessoasRepository _pessoasRepository;

        public FiltrarPessoasQueryHandler(
            IPessoasRepository pessoasRepository
        )
        {
            _pessoasRepository = pessoasRepository;
        }

        public async Task<Result<List<Pessoa>>> Handle(FiltrarPessoasQuery request, CancellationToken cancellationToken)
        {
            // Arguments are positional, so their order must match FiltrarPessoasAsync's
            // parameters, with start and limit passed last.
            var response = await _pessoasRepository.FiltrarPessoasAsync(
                request.tipoFiltro, request.visitantes, request.filtro, request.categoria, request.empresa,
                request.departamento, request.area, request.cartao, request.tipoCartao, request.foto,
                request.start, request.limit
            );


            // Item1 is the list of persons and Item2 the number stored in Quantidade.
            Result.Dados = response.Item1;
            Result.Quantidade = response.Item2;
            Result.Sucesso = true;
            Result.StatusCode = 200;

            return Result;
        }
    }

    public class FiltrarPessoasQueryValidator : AbstractValidator<FiltrarPessoasQuery>
    {
        public FiltrarPessoasQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Applies to the whole request; the message string is built once when the validator is
            // constructed, using the operator returned at that moment.
            RuleFor(p => p)
                .MustAsync(async (pessoa, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Pessoas);
                })
                .WithMessage(PessoasErrors.NaoPodeLerPessoas(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error)
            ;

            // Runs only when tipoCartao is given; null means no card type filter is checked.
            When(r => r.tipoCartao != null, () =>
              RuleFor(r => r)
                .Must((request, _) =>
                {
                    try
                    {
                        // Each part must parse as an integer from 1 to 4: "2;4" passes, "2;5"
                        // fails at 5, and "2;" fails because the empty part cannot parse.
                        foreach (var e in request.tipoCartao!.Split(';'))
                        {
                            int x = int.Parse(e);

                            if (x < 1 || x > 4)
                                return false;
                        }
                    }
                    catch
                    {
                        // Empty, non-numeric or overflowing parts make int.Parse throw, which is
                        // reported here as invalid types instead of propagating.
                        return false;
                    }

                    return true;
                })
                .WithMessage(CartoesErrors.TiposInvalidos())
                .WithSeverity(Severity.Error)
            );
        }
    }
}
