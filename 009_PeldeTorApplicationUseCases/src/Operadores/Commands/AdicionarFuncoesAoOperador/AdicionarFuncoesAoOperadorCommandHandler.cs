/*
 * Assigns functions to an operator, merging the request with its stored function links before
 * inserting. It loads the current links first. AtualizarPermissoes copies the requested read,
 * change, include and delete flags onto links that already exist and drops those ids from the
 * request. The base multiple-create handler then inserts what remains. A successful result is
 * followed by a name lookup and an operation log entry; no event is attached here.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarFuncoesAoOperador
{
    internal class AdicionarFuncoesAoOperadorCommandHandler : CreateMultipleHandler<FuncaoOperador, AdicionarFuncoesAoOperadorCommand, IFuncoesOperadoresRepository>
    {
        private readonly IFuncoesRepository _funcoesRepository;

        public AdicionarFuncoesAoOperadorCommandHandler(IFuncoesOperadoresRepository repository, IFuncoesRepository funcoesRepository) : base(repository)
        {
            _funcoesRepository = funcoesRepository;
        }

        public override async Task<Result<List<FuncaoOperador>>> Handle(AdicionarFuncoesAoOperadorCommand request, CancellationToken cancellationToken)
        {
            var funcoesAtuais = await _repository.GetFuncoesComPermissoesOperador(request.ID_Operador, cancellationToken);

            if (funcoesAtuais != null && funcoesAtuais.Count > 0)
            {
                // This mutates request.funcoes in place, so the count check below sees only ids
                // that were not yet linked.
                AtualizarPermissoes(funcoesAtuais, request.funcoes);
            }

            Result<List<FuncaoOperador>> response = new();

            if (request.funcoes.Count > 0)
            {
                response = await base.Handle(request, cancellationToken);
            }
            else
            {
                response.Sucesso = true;
                response.StatusCode = 200;
                // With nothing left to insert, the response is the stored links, since
                // concatenating the emptied request adds nothing.
                response.Dados = funcoesAtuais.Concat(request.funcoes).ToList();
            }

            if (response.Sucesso)
            {
                var nomesFuncoes = await _funcoesRepository.GetNomeFuncoes(response.Dados.Select(f => f.id_Funcao).ToList());

                _funcoesRepository.AddLogsOperacao([Domain.DomainMessages.Logs.Operadores.OperadoresLogOperacao.FuncoesAtribuidas(request.ID_Operador, nomesFuncoes)], FuncoesEnum.Operadores, null);
            }

            return response;
        }

        /// <summary>
        /// Atualiza as permissões das funções do operador comparando a lista atual e nova
        /// </summary>
        /// <param name="funcoesAtuais">Funções atuais do operador</param>
        /// <param name="funcoesNovas">Novas funções do operador</param>
        private void AtualizarPermissoes(List<FuncaoOperador> funcoesAtuais, List<FuncaoOperador> funcoesNovas)
        {
            foreach (var funcao in funcoesAtuais)
            {
                var funcaoToRemove = funcoesNovas
                    .Where(f => f.id_Funcao == funcao.id_Funcao)
                    .FirstOrDefault();

                if (funcaoToRemove != null)
                {
                    funcao.Update(
                        funcaoToRemove.ind_Ler,
                        funcaoToRemove.ind_Alterar,
                        funcaoToRemove.ind_Incluir,
                        funcaoToRemove.ind_Deletar);

                    // RemoveAll drops every entry with the matched id. If the request repeats an
                    // id, the first match supplies the flags and none of the copies is inserted.
                    funcoesNovas.RemoveAll(f => f.id_Funcao == funcaoToRemove.id_Funcao);
                }
            }
        }
    }
}
