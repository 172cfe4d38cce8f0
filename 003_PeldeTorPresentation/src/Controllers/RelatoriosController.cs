/*
 * Serves report endpoints that copy query-string filters into MediatR queries and return each
 * handler's result through the inherited ReturnResult without remapping. GetEstatisticasGerais
 * takes no input, while the two log filters copy their parameters one-to-one into their query
 * objects, so the controller itself parses and checks nothing. Routes come from controller and
 * action names, for example GET Relatorios/FiltrarLogsDeAcesso.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeAcesso;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarLogsDeOperacao;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetEstatisticasGerais;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Pessoas;
using PeldeTor.Presentation.Messages.Responses.Pessoas;
using PeldeTor.Presentation.Messages.Responses.Relatorios;

namespace PeldeTor.Presentation.Controllers
{
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class RelatoriosController : BaseController
    {
        #region Gerais
        [HttpGet()]
        [ProducesResponseType(typeof(Result<EstatisticasGerais>), 200)]
        [ProducesResponseType(typeof(Result<EstatisticasGerais>), 400)]
        [ProducesResponseType(typeof(Result<EstatisticasGerais>), 401)]
        public async Task<IActionResult> GetEstatisticasGerais(
                ISender sender)
        {
            // The query carries no fields; each call sends a new, empty query.
            var result = await sender.Send(new GetEstatisticasGeraisQuery());
            return ReturnResult(result);
        }


        [HttpGet()]
        [ProducesResponseType(typeof(Result<List<LogAcessoModel>>), 200)]
        [ProducesResponseType(typeof(Result<List<LogAcessoModel>>), 400)]
        [ProducesResponseType(typeof(Result<List<LogAcessoModel>>), 401)]
        public async Task<IActionResult> FiltrarLogsDeAcesso([FromQuery] string dataInicial,
                [FromQuery] string dataFinal,
                [FromQuery] string horaInicial,
                [FromQuery] string horaFinal,
                [FromQuery] string PIN,
                [FromQuery] int? area,
                [FromQuery] bool funcionarios,
                [FromQuery] bool visitantes,
                [FromQuery] int? start,
                [FromQuery] int? limit,
                [FromQuery] string id_Empresa,
                [FromQuery] string id_Categoria,
                [FromQuery] string id_Departamento,
               ISender sender)
        {
            // Dates and hours stay raw strings here, so their format is not checked before they
            // reach the query. funcionarios and visitantes are non-nullable and bind as false when
            // absent, while an omitted start, limit or area reaches the query as null rather than
            // 0. The three id filters are strings, not ints, and are passed through as text.
            var result = await sender.Send(new FiltrarLogsDeAcessoQuery
            {
                dataInicial = dataInicial,
                dataFinal = dataFinal,
                horaInicial = horaInicial,
                horaFinal = horaFinal,
                PIN = PIN,
                area = area,
                funcionarios = funcionarios,
                visitantes = visitantes,
                start = start,
                limit = limit,
                id_Departamento = id_Departamento,
                id_Categoria = id_Categoria,
                id_Empresa = id_Empresa
            });

            return ReturnResult(result);
        }

        [HttpGet()]
        [ProducesResponseType(typeof(Result<List<LogOperacaoModel>>), 200)]
        [ProducesResponseType(typeof(Result<List<LogOperacaoModel>>), 400)]
        [ProducesResponseType(typeof(Result<List<LogOperacaoModel>>), 401)]
        public async Task<IActionResult> FiltrarLogsDeOperacao([FromQuery] string dataInicial,
                [FromQuery] string dataFinal,
                [FromQuery] string horaInicial,
                [FromQuery] string horaFinal,
                [FromQuery] int? operador,
                [FromQuery] FuncoesEnum? funcao,
                [FromQuery] int? start,
                [FromQuery] int? limit,
               ISender sender)
        {
            // funcao is sent as the enum's underlying int, so a member whose value is 3 arrives as
            // 3; a missing funcao stays null instead of becoming 0.
            var result = await sender.Send(new FiltrarLogsDeOperacaoQuery
            {
                dataInicial = dataInicial,
                dataFinal = dataFinal,
                horaInicial = horaInicial,
                horaFinal = horaFinal,
                operador = operador,
                funcao = funcao is not null ? (int)funcao : null,
                start = start,
                limit = limit
            });

            // The handler's result is returned as is, with no mapping to presentation models.
            return ReturnResult(result);
        }
        #endregion
    }
}
