/*
 * Converts Area domain entities into AreaModel response objects, for a single entity, a list, and
 * a Result wrapper around either. The Result overloads copy StatusCode, Mensagens, Sucesso and
 * Quantidade and map the payload only when it is not null.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Responses.Areas;

namespace PeldeTor.Presentation.Mappers
{
    internal static class AreasMap
    {
        /// <summary>
        /// Copies the three ind_ flags plus the ID and description; a null Dados gives a Result
        /// whose Dados is null.
        /// </summary>
        internal static Result<AreaModel> ToModel(this Result<Area> area)
        {
            return new Result<AreaModel>()
            {
                StatusCode = area.StatusCode,
                Dados = area.Dados != null ? new AreaModel()
                {
                    ID = area.Dados.id_Area,
                    Descricao = area.Dados.dsc_Area,
                    AntiDuplaEntrada = area.Dados.ind_AntiDuplaEntrada,
                    Ativo = area.Dados.ind_Ativo,
                    Externo = area.Dados.ind_Externo
                } : null,
                Mensagens = area.Mensagens,
                Sucesso = area.Sucesso,
                Quantidade = area.Quantidade
            };
        }

        /// <summary>
        /// A null list stays null, while an empty list becomes an empty AreaModel list.
        /// </summary>
        internal static Result<List<AreaModel>> ToModel(this Result<List<Area>> area)
        {
            return new Result<List<AreaModel>>()
            {
                StatusCode = area.StatusCode,
                Dados = area.Dados == null ? null : area.Dados.Select(a => new AreaModel()
                {
                    ID = a.id_Area,
                    Descricao = a.dsc_Area,
                    AntiDuplaEntrada = a.ind_AntiDuplaEntrada,
                    Ativo = a.ind_Ativo,
                    Externo = a.ind_Externo
                }).ToList(),
                Mensagens = area.Mensagens,
                Sucesso = area.Sucesso,
                Quantidade = area.Quantidade
            };
        }

        internal static AreaModel ToModel(this Area area)
        {
            return new AreaModel()
            {
                ID = area.id_Area,
                Descricao = area.dsc_Area,
                AntiDuplaEntrada = area.ind_AntiDuplaEntrada,
                Ativo = area.ind_Ativo,
                Externo = area.ind_Externo
            };
        }

        /// <summary>
        /// Repeats the same five-field mapping as the other overloads, so a new Area field must be
        /// added in all four; a null list makes Select throw.
        /// </summary>
        internal static List<AreaModel> ToModel(this List<Area> areas)
        => areas.Select(a => new AreaModel()
        {
            ID = a.id_Area,
            Descricao = a.dsc_Area,
            AntiDuplaEntrada = a.ind_AntiDuplaEntrada,
            Ativo = a.ind_Ativo,
            Externo = a.ind_Externo
        }).ToList();
    }
}
