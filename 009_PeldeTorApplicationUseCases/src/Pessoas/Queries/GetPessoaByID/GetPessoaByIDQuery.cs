/*
 * Loads one person by ID through the generic GetByIDHandler base and adds per-category access
 * control and operation logging. The validator requires general permission to read persons. The
 * handler then fetches the person and rejects it with status 400 if the operator may not read its
 * category. Otherwise it logs a read entry with the person's PIN before returning the result.
 */
using FluentValidation;
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.Errors.Pessoas;
using PeldeTor.Domain.DomainMessages.LogOperacao.Pessoas;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;
using PeldeTor.Application.Abstractions;

namespace PeldeTor.Application.Use_Cases.Pessoas.Queries.GetPessoaByID
{
    public record GetPessoaByIDQuery : IQuery<Pessoa>
    {
        public string ID { get; set; }
    }

    internal class GetPessoaByIDQueryHandler : GetByIDHandler<Pessoa, GetPessoaByIDQuery, IPessoasRepository>
    {
        private readonly IOperadoresRepository _operadoresRepository;

        public GetPessoaByIDQueryHandler(
            IPessoasRepository repository,
            IOperadoresRepository operadoresRepository
        ) : base(repository, PessoasErrors.PessoaNaoEncontrada)
        {
            _operadoresRepository = operadoresRepository;
        }

        public override async Task<Result<Pessoa>> Handle(GetPessoaByIDQuery request, CancellationToken cancellationToken)
        {
            // The Sucesso flag of this result gates both the category check and the logging below.
            Result<Pessoa> response = await base.Handle(request, cancellationToken);

            // Because && short-circuits, the category check and the read of Dados happen only when
            // the lookup succeeded.
            var sucessoELeituraNaoAutorizada =
                response.Sucesso && !(await _operadoresRepository.VerificarPermissaoLerCategoriaAsync(response.Dados.id_Categoria));

            if (sucessoELeituraNaoAutorizada)
                return NaoTemPermissaoParaLerNaCategoria(response.Dados.id_Categoria);

            // Only successful, authorized reads are logged, and the entry records the person's PIN
            // rather than the requested ID.
            if (response.Sucesso)
                _repository.AddLogsOperacao(
                    new List<string> {
                        PessoasLogOperacao.GetByIDFeito(response.Dados.PIN),
                    },
                    FuncoesEnum.Pessoas, null);

            return response;
        }

        private Result<Pessoa> NaoTemPermissaoParaLerNaCategoria(int id)
        {
            // Overwrites the handler's shared Result with the category error and clears the loaded
            // person, so it is not returned.
            AddError(CategoriasErrors.NaoPodeLerPessoasNaCategoria(_operadoresRepository.GetOperador(), id));
            Result.Dados = null;
            Result.Sucesso = false;
            Result.StatusCode = 400;

            return Result;
        }
    }

    public class GetPessoaByIDQueryValidator : AbstractValidator<GetPessoaByIDQuery>
    {
        public GetPessoaByIDQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // The error message is computed when the validator is constructed, from the operator
            // current at that time.
            RuleFor(p => p)
                .MustAsync(async (pessoa, _) =>
                {
                    return await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Pessoas);
                })
                .WithMessage(PessoasErrors.NaoPodeLerPessoas(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error)
            ;
        }
    }
}
