/*
 * Produces a PDF MemoryStream for a GerarPDFCommand, wrapped in the Result from BaseHandler. The
 * handler first resolves the rows. LogAcesso and LogOperacao query their repositories with the
 * command's filtros and put the returned list in request.data. Other types run the caller's data
 * through IGerarArquivoService.ToClass. GerarPDF receives rows, type and ocultarColunas, after
 * which the Result is flagged successful with status 200. Exceptions from the repositories or the
 * service are not caught here and leave Handle unchanged.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Models.LogOperacao;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarPDF
{
    internal class GerarPDFCommandHandler
        : Abstractions.BaseHandler<MemoryStream>, ICommandHandler<GerarPDFCommand, MemoryStream>
    {
        private readonly IGerarArquivoService _gerarArquivoService;
        private readonly ILogAcessoRepository _logAcessoRepository;
        private readonly ILogOperacaoRepository _logOperacaoRepository;
        public GerarPDFCommandHandler(IGerarArquivoService gerarArquivoService, ILogAcessoRepository logAcessoRepository, ILogOperacaoRepository logOperacaoRepository)
        {
            _gerarArquivoService = gerarArquivoService;
            _logAcessoRepository = logAcessoRepository;
            _logOperacaoRepository = logOperacaoRepository;
        }

        public async Task<Result<MemoryStream>> Handle(GerarPDFCommand request, CancellationToken cancellationToken)
        {
            // The cases differ only in how request.data is filled; GerarPDF is called once
            // afterwards for all of them.
            switch (request.tipoArquivo)
            {
                case TiposArquivos.LogAcesso:
                    // filtros is dereferenced for all thirteen arguments with no null check, so
                    // this type requires filtros; start and limit are forwarded as given.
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
                    // The fetched list in Item1 replaces the caller's data, mutating the command.
                    request.data = logsAcesso.Item1;
                    break;

                case TiposArquivos.LogOperacao:
                    // The operation-log filter set is smaller: dates, hours, operador, funcao,
                    // start and limit.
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
                    // Caller data matters only here; ToClass converts it according to tipoArquivo
                    // before generation.
                    request.data = _gerarArquivoService.ToClass(request.data, request.tipoArquivo);
                    break;
            }

            Result.Dados = _gerarArquivoService.GerarPDF(request.data, request.tipoArquivo, request.ocultarColunas);
            Result.Sucesso = true;

            Result.StatusCode = 200;
            return Result;
        }
    }
}
