/*
 * Converts domain Area entities into AreaModel responses, both for AreaController and for the
 * Areas collection built by VisitantesMap. Each of the three overloads copies the same five
 * fields: ID, Descricao, Ativo, AntiDuplaEntrada and ind_Externo. The Result overloads carry
 * StatusCode, Sucesso, Mensagens and Quantidade over unchanged.
 */
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Areas;
using DomainArea = PeldeTor.Domain.Entities.Area;

namespace PeldeTor.Presentation.Mappers;

public static class AreasMap
{
    /// <summary>
    /// A null Dados maps to a null Dados, while the status and messages still pass through to the
    /// response.
    /// </summary>
    public static Result<AreaModel> ToModel(this Result<DomainArea> area)
    {
        return new Result<AreaModel>
        {
            StatusCode = area.StatusCode,
            Sucesso = area.Sucesso,
            Mensagens = area.Mensagens,
            Quantidade = area.Quantidade,
            Dados = area.Dados is not null ? new AreaModel
            {
                ID = area.Dados.id_Area,
                Descricao = area.Dados.dsc_Area,
                Ativo = area.Dados.ind_Ativo,
                AntiDuplaEntrada = area.Dados.ind_AntiDuplaEntrada,
                ind_Externo = area.Dados.ind_Externo
            } : null
        };
    }

    public static Result<List<AreaModel>> ToModel(this Result<List<DomainArea>> areas)
    {
        return new Result<List<AreaModel>>
        {
            StatusCode = areas.StatusCode,
            Sucesso = areas.Sucesso,
            Mensagens = areas.Mensagens,
            Quantidade = areas.Quantidade,
            Dados = (areas.Dados is not null) ?
                areas.Dados.Select(a => new AreaModel
                {
                    ID = a.id_Area,
                    Descricao = a.dsc_Area,
                    Ativo = a.ind_Ativo,
                    AntiDuplaEntrada = a.ind_AntiDuplaEntrada,
                    ind_Externo = a.ind_Externo
                }).ToList() : null
        };
    }

    /// <summary>
    /// Expects a non-null list, because Select throws ArgumentNullException on a null source;
    /// VisitantesMap checks Areas for null before calling it.
    /// </summary>
    public static List<AreaModel> ToModel(this List<DomainArea> areas)
    {
        return areas.Select(a => new AreaModel
        {
            ID = a.id_Area,
            Descricao = a.dsc_Area,
            Ativo = a.ind_Ativo,
            AntiDuplaEntrada = a.ind_AntiDuplaEntrada,
            ind_Externo = a.ind_Externo
        }).ToList();
    }
}
