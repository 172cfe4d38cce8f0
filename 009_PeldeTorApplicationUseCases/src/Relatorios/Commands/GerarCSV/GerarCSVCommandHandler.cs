/*
 * Turns a GerarCSVCommand into a CSV MemoryStream, returned inside the Result inherited from
 * BaseHandler. Handle first settles the rows. For LogAcesso and LogOperacao it queries the
 * matching log repository with the command's filtros and stores the returned list in request.data.
 * For any other type it passes the caller's data through IGerarArquivoService.ToClass. The rows,
 * the type and ocultarColunas then go to GerarCSV, and the Result is marked successful with status
 * 200. No failure path is built here, so an exception from a repository or the service propagates
 * out of Handle.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Models.LogOperacao;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarCSV
{
    internal class GerarCSVCommandHandler
        : Abstractions.BaseHandler<MemoryStream>, ICommandHandler<GerarCSVCommand, MemoryStream>
    {
        private readonly IGerarArquivoService _gerarArquivoService;
        private readonly ILogAcessoRepository _logAcessoRepository;
        private readonly ILogOperacaoRepository _logOperacaoRepository;

        public GerarCSVCommandHandler(IGerarArquivoService gerarArquivoService, ILogAcessoRepository logAcessoRepository, ILogOperacaoRepository logOperacaoRepository)
        {
            _gerarArquivoService = gerarArquivoService;
            _logAcessoRepository = logAcessoRepository;
            _logOperacaoRepository = logOperacaoRepository;
        }

        public async Task<Result<MemoryStream>> Handle(GerarCSVCommand request, CancellationToken cancellationToken)
        {
            // The switch only decides where the rows come from; every branch ends at the same
            // GerarCSV call below.
            switch (request.tipoArquivo)
            {
                case TiposArquivos.LogAcesso:
                    // The access-log query reads thirteen fields from filtros without a null
                    // check, so a request of this type must carry filtros; start and limit are
                    // passed through unchanged.
                    Tuple<List<LogAcessoRelatorio>, int> logsAcesso = await _logAcessoRepository.FiltrarLogsAsync(
                        request.filtros.dataInicial,
                        request.filtros.dataFinal,
                        request.filtros.horaInicial,
                        request.filtros.horaFinal,
                        request.filtros.PIN,
                        request.filtros.area,
                        request.filtros.funcionarios,
                        request.filtros.visitantes,
                        request.filtros.start,
                        request.filtros.limit,
                        request.filtros.id_Empresa,
                        request.filtros.id_Categoria,
                        request.filtros.id_Departamento, 
                        cancellationToken);
                    // The list in Item1 overwrites whatever data the caller sent, so the command
                    // object leaves Handle changed.
                    request.data = logsAcesso.Item1;
                    break;

                case TiposArquivos.LogOperacao:
                    // The operation-log query uses a smaller filter set: dates, hours, operador,
                    // funcao, start and limit.
                    Tuple<List<LogOperacaoRelatorio>, int> logsOperacao = await _logOperacaoRepository.FiltrarLogsAsync(
                        request.filtros.dataInicial,
                        request.filtros.dataFinal,
                        request.filtros.horaInicial,
                        request.filtros.horaFinal,
                        request.filtros.operador,
                        request.filtros.funcao,
                        request.filtros.start,
                        request.filtros.limit, 
                        cancellationToken);
                    request.data = logsOperacao.Item1;
                    break;

                default:
                    // Caller-supplied data is used only on this path, after ToClass reshapes it
                    // for the given tipoArquivo.
                    request.data = _gerarArquivoService.ToClass(request.data, request.tipoArquivo);
                    break;
            }

            Result.Dados = _gerarArquivoService.GerarCSV(request.data, request.tipoArquivo, request.ocultarColunas);
            Result.Sucesso = true;

            Result.StatusCode = 200;
            return Result;
        }
    }
}
