/*
 * Carries the ids needed to create a category configuration and turns them into a
 * ConfiguracaoCategoria entity. The validator checks these ids, and the handler passes this
 * request to the shared create flow.
 */
using System.Collections.Generic;
using System.Linq;
using MediatR;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Domain;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Categorias.Commands.CriarConfiguracaoCategoria;

public record CriarConfiguracaoCategoriaCommand : ICommand<ConfiguracaoCategoria>, IRequest<Result<ConfiguracaoCategoria>>
{
    public int id_Categoria { get; set; }

    public int id_Empresa { get; set; }

    public int id_Departamento { get; set; }

    public List<int>? areas { get; set; }

    public List<int>? acessos { get; set; }

    /// <summary>
    /// Each area id and each access id becomes its own child entity, created with 0 as the first
    /// argument; for example, areas [3, 7] yields two area children. A null list stays null rather
    /// than becoming empty, so Create receives null for it.
    /// </summary>
    public IBaseEntity ToEntity()
    {
        return ConfiguracaoCategoria.Create(
            id_Categoria,
            id_Empresa,
            id_Departamento,
            areas?.Select(a => ConfiguracaoCategoriaArea.Create(0, a)).ToList(),
            acessos?.Select(a => ConfiguracaoCategoriaAcesso.Create(0, a)).ToList());
    }
}
