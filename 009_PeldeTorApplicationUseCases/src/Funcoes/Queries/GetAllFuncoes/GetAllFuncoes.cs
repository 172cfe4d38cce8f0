using FluentValidation;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Funcoes;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;

namespace PeldeTor.Application.Use_Cases.Funcoes.Queries.GetAllFuncoes
{
    /// <summary>
    /// Handler que processa a query de todas as funções cadastradas
    /// </summary>
    internal class GetAllFuncoesQueryHandler : GetAllHandler<Funcao, GetAllFuncoesQuery, IFuncoesRepository>
    {
        /// <summary>
        /// Construtor do GetAllFuncoesQueryHandler
        /// </summary>
        /// <param name="repository">Endereço da interface que deve ser chamada para realizar a consulta</param>
        public GetAllFuncoesQueryHandler(IFuncoesRepository repository) : base(repository, FuncoesErrors.NenhumaFuncaoCadastrada)
        {
        }
    }

    /// <summary>
    /// Validador que checa a querie de todas as funções que foram cadastradas
    /// </summary>
    public class GetAllFuncoesQueryValidator : AbstractValidator<GetAllFuncoesQuery>
    {
        /// <param name="operadoresRepository">Endereço da interface de operadores Repository</param>
        public GetAllFuncoesQueryValidator(IOperadoresRepository operadoresRepository)
        {
            // Reading job roles needs read permission on the Funcoes area. The message and
            // operator are built once, when the validator is constructed.
            RuleFor(c => c)
                .MustAsync(async (categorias, _) => await operadoresRepository.VerificarPermissaoLerAsync(FuncoesEnum.Funcoes))
                .WithMessage(FuncoesErrors.NaoPodeLer(operadoresRepository.GetOperador()))
                .WithSeverity(Severity.Error);
        }
    }
}
