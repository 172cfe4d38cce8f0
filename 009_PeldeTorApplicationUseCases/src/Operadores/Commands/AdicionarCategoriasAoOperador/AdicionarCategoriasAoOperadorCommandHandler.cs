/*
 * Assigns categories to an operator by merging the request with the links already stored. Handle
 * loads the operator's current category links. AtualizarPermissoes then copies requested flags
 * onto links that already exist and strips those ids from the request. The base multiple-create
 * handler inserts only the remaining entries. On success the handler looks up the category names,
 * writes an operation log entry and attaches the event to the request.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Operadores.Events.AdicionarCategoriasAoOperador;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Operadores.Commands.AdicionarCategoriasAoOperador
{
    internal class AdicionarCategoriasAoOperadorCommandHandler : CreateMultipleHandler<CategoriaOperador, AdicionarCategoriasAoOperadorCommand, ICategoriaOperadorRepository>
    {
        private readonly ICategoriasRepository _categoriasRepository;

        public AdicionarCategoriasAoOperadorCommandHandler(ICategoriaOperadorRepository repository, ICategoriasRepository categoriasRepository) : base(repository)
        {
            _categoriasRepository = categoriasRepository;
        }

        public override async Task<Result<List<CategoriaOperador>>> Handle(AdicionarCategoriasAoOperadorCommand request, CancellationToken cancellationToken)
        {
            var categoriasAtuais = await _repository.GetCategoriasComPermissoesOperador(request.ID_Operador, cancellationToken);

            if (categoriasAtuais != null && categoriasAtuais.Count > 0)
            {
                // Example: with stored links {1, 2} and requested {2, 3}, link 2 takes the
                // requested flags, the request list shrinks to {3}, and only 3 goes to the insert
                // below.
                AtualizarPermissoes(categoriasAtuais, request.categorias);
            }

            Result<List<CategoriaOperador>> response = new();

            // The request list here is what AtualizarPermissoes left. When every requested
            // category was already linked, no insert runs and the response reports the stored
            // links as a success.
            if (request.categorias.Count > 0)
            {
                response = await base.Handle(request, cancellationToken);
            }
            else
            {
                response.Sucesso = true;
                response.StatusCode = 200;
                response.Dados = categoriasAtuais.Concat(request.categorias).ToList();
            }

            if (response.Sucesso)
            {
                // Names are fetched for the ids in response.Dados, so the log lists whatever the
                // branch taken above returned.
                var nomeCategorias = await _categoriasRepository.GetNomeCategoriasAsync(response.Dados.Select(c => c.id_Categoria).ToList());

                _categoriasRepository.AddLogsOperacao([Domain.DomainMessages.Logs.Operadores.OperadoresLogOperacao.CategoriasAtribuidas(request.ID_Operador, nomeCategorias)], FuncoesEnum.Operadores, null);

                // Event is only assigned on success, so a failed request carries no notification.
                request.Event = new AdicionarCategoriasAoOperadorEvent();
            }

            return response;
        }

        /// <summary>
        /// Atualiza as permissões das categorias do operador comparando a lista atual e nova
        /// </summary>
        /// <param name="categoriasAtuais">Categorias atuais do operador</param>
        /// <param name="categoriasNovas">Novas categorias do operador</param>
        private void AtualizarPermissoes(List<CategoriaOperador> categoriasAtuais, List<CategoriaOperador> categoriasNovas)
        {
            foreach (var categoria in categoriasAtuais)
            {
                var categoriaToRemove = categoriasNovas
                    .Where(c => c.id_Categoria == categoria.id_Categoria)
                    .FirstOrDefault();

                if (categoriaToRemove != null)
                {
                    categoria.Update(
                        categoriaToRemove.ind_Ler,
                        categoriaToRemove.ind_Alterar,
                        categoriaToRemove.ind_Incluir,
                        categoriaToRemove.ind_Deletar);

                    categoriasNovas.RemoveAll(c => c.id_Categoria == categoriaToRemove.id_Categoria);
                }
            }
        }
    }
}
