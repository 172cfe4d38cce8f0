/*
 * Runs the shared create flow from CreateHandler for a category configuration and, only when that
 * succeeds, records one operation-log message through the same repository. The message reads its
 * ids back from the returned entity, not from the request, so it describes what was actually
 * created.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using PeldeTor.Application.Abstractions;
using PeldeTor.Domain.DomainMessages.LogOperacao.Categorias;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.CriarConfiguracaoCategoria;

internal class CriarConfiguracaoCategoriaCommandHandler : CreateHandler<ConfiguracaoCategoria, CriarConfiguracaoCategoriaCommand, IConfiguracaoCategoriaRepository>
{
    public CriarConfiguracaoCategoriaCommandHandler(IConfiguracaoCategoriaRepository repository) : base(repository)
    {
    }

    /// <summary>
    /// A failed result is returned unchanged and writes no log entry. The log call is neither
    /// awaited nor checked, so its outcome never alters the returned result.
    /// </summary>
    public override async Task<Result<ConfiguracaoCategoria>> Handle(CriarConfiguracaoCategoriaCommand request, CancellationToken cancellationToken)
    {
        var result = await base.Handle(request, cancellationToken);

        if (result.Sucesso)
        {
            // Area and access ids are projected from the entity's child collections; if a
            // collection is null, the message builder receives null instead of an empty list.
            _repository.AddLogsOperacao(new List<string>() { ConfiguracaoCategoriaLogOperacao.ConfiguracaoCategoriaCriada(
            result.Dados.id_Categoria, result.Dados.id_Empresa, result.Dados.id_Departamento,
            result.Dados.ConfiguracoesCategoriasAreas?.Select(a => a.id_Area).ToList(),
            result.Dados.ConfiguracoesCategoriasAcessos?.Select(a => a.id_Acesso).ToList())}, FuncoesEnum.ConfiguracaoCategoria);
        }

        return result;
    }
}
