/*
 * Maps holiday query results to response models, and holiday creation requests to new domain
 * entities.
 */
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Messages.Requests.Feriados;
using PeldeTor.Presentation.Messages.Responses.Feriados;

namespace PeldeTor.Presentation.Mappers
{
    internal static class FeriadosMap
    {
        /// <summary>
        /// Although the parameter is named area, it holds holidays. A null Dados stays null, and
        /// the status code, messages, success flag and count are copied as they are.
        /// </summary>
        internal static Result<List<FeriadoModel>> ToModel(this Result<List<Domain.Entities.Feriado>> area) =>
            new()
            {
                StatusCode = area.StatusCode,
                Dados = area.Dados is null ? null : area.Dados.Select(a => new FeriadoModel
                {
                    ID = a.id_Feriado,
                    Descricao = a.dsc_Feriado,
                    Data = a.dt_Feriado,
                    Ativo = a.ind_Ativo
                }).ToList(),
                Mensagens = area.Mensagens,
                Sucesso = area.Sucesso,
                Quantidade = area.Quantidade
            };

        /// <summary>
        /// Builds each entity through Feriado.Create from description, date and active flag only,
        /// with no ID supplied. An empty request list yields an empty list.
        /// </summary>
        internal static List<Domain.Entities.Feriado> ToDomain(this List<CriarFeriadosRequest> feriados) =>
            feriados.Select(f => Domain.Entities.Feriado.Create(f.Descricao, f.Data, f.Ativo)).ToList();
    }
}
