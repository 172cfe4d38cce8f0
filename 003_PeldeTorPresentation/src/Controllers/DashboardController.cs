/*
 * Serves dashboard statistics and report exports over HTTP, with each action turning its
 * query-string or body values into one MediatR query or command and sending it through the ISender
 * it receives as a parameter. The controller declares no fields, so every action stands alone and
 * no call order is needed. The seven GET actions hand the Result straight to the inherited
 * ReturnResult. The four POST export actions turn a Result that carries Dados into a file download
 * and fall back to ReturnResult otherwise.
 */
using MediatR;
using Microsoft.AspNetCore.Mvc;
using Microsoft.Extensions.Configuration;
using Newtonsoft.Json;
using PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarCSV;
using PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarExcel;
using PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarPDF;
using PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarTxt;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.FiltrarQuantidadeDeAcessos;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetEstatisticasCartoes;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetEstatisticasPessoas;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetPessoasPorArea;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetTotalAcessosDoDia;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetTotalAcessosDoMes;
using PeldeTor.Application.Use_Cases.Relatorios.Queries.GetTotalTiposDeAcesso;
using PeldeTor.Domain.Entities;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Areas;
using PeldeTor.Domain.Models.Relatorios;
using PeldeTor.Domain.Shared;
using PeldeTor.Presentation.Mappers;
using PeldeTor.Presentation.Messages.Requests.Relatorios;
using PeldeTor.Presentation.Messages.Responses.Departamentos;
using PeldeTor.Presentation.Messages.Responses.Pessoas;
using PeldeTor.Presentation.Messages.Responses.Relatorios;
namespace PeldeTor.Presentation.Controllers
{
    /// <summary>
    /// The [Action] token puts each method name into the URL, for example
    /// Dashboard/GetToTalAcessosDoDia, so many plain GET actions can share this controller without
    /// clashing.
    /// </summary>
    [ApiController]
    [Route("[Controller]/[Action]")]
    public class DashboardController : BaseController
    {
        [HttpGet]
        [ProducesResponseType(typeof(Result<TotalAcessosDia>), 200)]
        [ProducesResponseType(typeof(Result<TotalAcessosDia>), 400)]
        [ProducesResponseType(typeof(Result<TotalAcessosDia>), 401)]
        public async Task<IActionResult> GetToTalAcessosDoDia(ISender sender)
        {
            // The query is sent empty, so nothing in the request affects which day is totalled.
            var result = await sender.Send(new GetTotalAcessosDoDiaQuery());

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<TotalAcessosMes>), 200)]
        [ProducesResponseType(typeof(Result<TotalAcessosMes>), 400)]
        [ProducesResponseType(typeof(Result<TotalAcessosMes>), 401)]
        [HttpGet]
        public async Task<IActionResult> GetToTalAcessosDoMes(ISender sender)
        {
            // Like the daily total, this query carries no parameters from the request.
            var result = await sender.Send(new GetTotalAcessosDoMesQuery());

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<List<PessoasPorArea>>), 200)]
        [ProducesResponseType(typeof(Result<List<PessoasPorArea>>), 400)]
        [ProducesResponseType(typeof(Result<List<PessoasPorArea>>), 401)]
        [HttpGet]
        public async Task<IActionResult> GetToTalPessoasPorArea([FromQuery] bool empresa, [FromQuery] bool categoria, ISender sender)
        {
            // Both flags bind from the query string and are false when absent. For example,
            // ?empresa=true alone sends Empresa=true and Categoria=false.
            var result = await sender.Send(new GetPessoasPorAreaQuery { Empresa = empresa, Categoria = categoria });

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<List<TotalTiposDeAcesso>>), 200)]
        [ProducesResponseType(typeof(Result<List<TotalTiposDeAcesso>>), 400)]
        [ProducesResponseType(typeof(Result<List<TotalTiposDeAcesso>>), 401)]
        [HttpGet]
        public async Task<IActionResult> GetToTalTiposDeAcessos([FromQuery] TipoFiltroEnum filtro, ISender sender)
        {
            // filtro must parse as a TipoFiltroEnum name or number. Otherwise model binding fails,
            // and [ApiController] answers 400 before any query is sent.
            var result = await sender.Send(new GetTotalTiposDeAcessoQuery { filtro = filtro });

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<List<EstatisticasPessoas>>), 200)]
        [ProducesResponseType(typeof(Result<List<EstatisticasPessoas>>), 400)]
        [ProducesResponseType(typeof(Result<List<EstatisticasPessoas>>), 401)]
        [HttpGet]
        public async Task<IActionResult> GetEstatisticasPessoas([FromQuery] int? categoria, ISender sender)
        {
            // categoria is nullable, so leaving it out of the query string sends null rather than
            // 0.
            var result = await sender.Send(new GetEstatisticasPessoasQuery { categoria = categoria });

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<EstatisticasCartoes>), 200)]
        [ProducesResponseType(typeof(Result<EstatisticasCartoes>), 400)]
        [ProducesResponseType(typeof(Result<EstatisticasCartoes>), 401)]
        [HttpGet]
        public async Task<IActionResult> GetEstatisticasCartoes(ISender sender)
        {
            // Card statistics take no input; only the ISender is bound.
            var result = await sender.Send(new GetEstatisticasCartoesQuery());

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(Result<EstatisticasCartoes>), 200)]
        [ProducesResponseType(typeof(Result<EstatisticasCartoes>), 400)]
        [ProducesResponseType(typeof(Result<EstatisticasCartoes>), 401)]
        [HttpGet]
        public async Task<IActionResult> FiltrarQuantidadeDeAcessos(
            [FromQuery] string dataInicial,
            [FromQuery] string dataFinal,
            [FromQuery] string horaInicial,
            [FromQuery] string horaFinal,
            [FromQuery] QuantidadeAcessosEnum? tipoFiltro,
            [FromQuery] string filtro,
            [FromQuery] bool acessoUnico,
            ISender sender)
        {
            // The dates and hours are forwarded as the raw strings received, with no parsing or
            // range check here. tipoFiltro may be omitted and then arrives as null. A missing
            // acessoUnico binds as false.
            var result = await sender.Send(new FiltrarQuantidadeDeAcessosQuery
            {
                dataInicial = dataInicial,
                dataFinal = dataFinal,
                horaInicial = horaInicial,
                horaFinal = horaFinal,
                tipoFiltro = tipoFiltro,
                filtro = filtro,
                acessoUnico = acessoUnico
            });

            return ReturnResult(result);
        }

        [ProducesResponseType(typeof(FileStreamResult), 200)]
        [ProducesResponseType(typeof(FileStreamResult), 400)]
        [ProducesResponseType(typeof(FileStreamResult), 401)]
        [HttpPost]
        public async Task<IActionResult> GerarExcel([FromBody] GerarArquivoRequest request, [FromQuery] TiposArquivos tiposArquivo, ISender sender)
        {
            // All four export actions build their command the same way, from the body's data,
            // filtros and ocultarColunas plus tiposArquivo from the query string. They differ only
            // in command type, content type and file extension.
            var result = await sender.Send(new GerarExcelCommand
            {
                data = request.data,
                tipoArquivo = tiposArquivo,
                filtros = request.filtros,
                ocultarColunas = request.ocultarColunas
            });

            // Unlike the query actions, the export actions return a file built from result.Dados;
            // a command that yields no data (refused or failed) is answered by ReturnResult.
            if (result.Dados == null)
                return ReturnResult(result);

            // The download name is the enum member's name plus the extension, so a member named
            // Pessoas would give Pessoas.xlsx. The generic application/octet-stream type is sent
            // here.
            return File(result.Dados, "application/octet-stream", tiposArquivo.ToString() + ".xlsx");
        }

        [ProducesResponseType(typeof(FileStreamResult), 200)]
        [ProducesResponseType(typeof(FileStreamResult), 400)]
        [ProducesResponseType(typeof(FileStreamResult), 401)]
        [HttpPost]
        public async Task<IActionResult> GerarCSV([FromBody] GerarArquivoRequest request, [FromQuery] TiposArquivos tiposArquivo, ISender sender)
        {
            var result = await sender.Send(new GerarCSVCommand
            {
                data = request.data,
                tipoArquivo = tiposArquivo,
                filtros = request.filtros,
                ocultarColunas = request.ocultarColunas
            });

            // This is the same guard as in GerarExcel: with no Dados, the Result itself is
            // returned instead of a file.
            if (result.Dados == null)
                return ReturnResult(result);

            // Because File is given a download name, the response marks the content as an
            // attachment with that name. CSV is also labelled application/octet-stream.
            return File(result.Dados, "application/octet-stream", tiposArquivo.ToString() + ".csv");
        }

        [ProducesResponseType(typeof(FileStreamResult), 200)]
        [ProducesResponseType(typeof(FileStreamResult), 400)]
        [ProducesResponseType(typeof(FileStreamResult), 401)]
        [HttpPost]
        public async Task<IActionResult> GerarTXT([FromBody] GerarArquivoRequest request, [FromQuery] TiposArquivos tiposArquivo, ISender sender)
        {
            var result = await sender.Send(new GerarTxtCommand
            {
                data = request.data,
                tipoArquivo = tiposArquivo,
                filtros = request.filtros,
                ocultarColunas = request.ocultarColunas
            });

            if (result.Dados == null)
                return ReturnResult(result);

            // Only this export calls ToArray on Dados before passing it to File, and only this one
            // uses text/plain.
            return File(result.Dados.ToArray(), "text/plain", tiposArquivo.ToString() + ".txt");
        }

        [ProducesResponseType(typeof(FileStreamResult), 200)]
        [ProducesResponseType(typeof(FileStreamResult), 400)]
        [ProducesResponseType(typeof(FileStreamResult), 401)]
        [HttpPost]
        public async Task<IActionResult> GerarPDF([FromBody] GerarArquivoRequest request, [FromQuery] TiposArquivos tiposArquivo, ISender sender)
        {
            var result = await sender.Send(new GerarPDFCommand
            {
                data = request.data,
                tipoArquivo = tiposArquivo,
                filtros = request.filtros,
                ocultarColunas = request.ocultarColunas
            });

            if (result.Dados == null)
                return ReturnResult(result);

            // The PDF is labelled application/pdf, while the download name still follows the
            // enum-name-plus-extension rule.
            return File(result.Dados, "application/pdf", tiposArquivo.ToString() + ".pdf");
        }
    }
}
