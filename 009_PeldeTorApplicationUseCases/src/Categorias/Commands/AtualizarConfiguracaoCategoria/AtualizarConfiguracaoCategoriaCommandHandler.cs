/*
 * Runs the generic update from UpdateHandler. Only when that update succeeds does it add one
 * operation log entry under FuncoesEnum.Categorias, describing the configuration that was saved. A
 * failed result is passed back untouched, with no log added.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.Errors.Categorias;
using PeldeTor.Domain.DomainMessages.LogOperacao.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.AtualizarConfiguracaoCategoria
{
    internal class AtualizarConfiguracaoCategoriaCommandHandler : UpdateHandler<ConfiguracaoCategoria, AtualizarConfiguracaoCategoriaCommand, IConfiguracaoCategoriaRepository>
    {
        /// <summary>
        /// The repository and the not-found error for configurations are handed to the base, whose
        /// Handle does the actual update this override wraps.
        /// </summary>
        public AtualizarConfiguracaoCategoriaCommandHandler(IConfiguracaoCategoriaRepository repository) : base(repository, CategoriaConfiguracaoErrors.ConfiguracaoCategoriaNaoEncontrada)
        {
        }

        public async override Task<Result<ConfiguracaoCategoria>> Handle(AtualizarConfiguracaoCategoriaCommand request, CancellationToken cancellationToken)
        {
            var result = await base.Handle(request, cancellationToken);
            // The log is written only after the base reports success, so a missing configuration
            // or a failed update never produces a log entry.
            if (result.Sucesso)
            {
                // The log values come from result.Dados, the entity the base returned, not from
                // the request. A null areas or accesses collection on it is passed to the log as a
                // null id list.
                _repository.AddLogsOperacao(
                    new List<string> {                        
                        ConfiguracaoCategoriaLogOperacao.ConfiguracaoCategoriaAtualizada(result.Dados.id_Categoria, result.Dados.id_Empresa, result.Dados.id_Departamento,
                            result.Dados.ConfiguracoesCategoriasAreas?.Select(a=> a.id_Area).ToList(),
                            result.Dados.ConfiguracoesCategoriasAcessos?.Select(a=> a.id_Acesso).ToList())
                    }, FuncoesEnum.Categorias);
            }

            return result;
        }
    }
}
