/*
 * Builds an Excel MemoryStream from a GerarExcelCommand and returns it in the Result inherited
 * from BaseHandler. Rows are chosen first. LogAcesso and LogOperacao fetch them from their log
 * repositories using the command's filtros and write the list back into request.data. Any other
 * type converts the caller's data with IGerarArquivoService.ToClass. GerarExcel then receives the
 * rows, the type and ocultarColunas, and the Result is set to success with status 200. Nothing
 * here catches exceptions, so a failing query or generator call propagates to the caller.
 */
using System.Collections.Generic;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Models.LogOperacao;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarExcel
{
    internal class GerarExcelCommandHandler
        : Abstractions.BaseHandler<MemoryStream>, ICommandHandler<GerarExcelCommand, MemoryStream>
    {
        private readonly IGerarArquivoService _gerarArquivoService;
        private readonly ILogAcessoRepository _logAcessoRepository;
        private readonly ILogOperacaoRepository _logOperacaoRepository;
        public GerarExcelCommandHandler(IGerarArquivoService gerarArquivoService, ILogAcessoRepository logAcessoRepository, ILogOperacaoRepository logOperacaoRepository)
        {
            _gerarArquivoService = gerarArquivoService;
            _logAcessoRepository = logAcessoRepository;
            _logOperacaoRepository = logOperacaoRepository;
        }

        public async Task<Result<MemoryStream>> Handle(GerarExcelCommand request, CancellationToken cancellationToken)
        {
            // Each case only fills request.data; the file itself is produced once, after the
            // switch.
            switch (request.tipoArquivo)
            {
                case TiposArquivos.LogAcesso:
                    // All thirteen filter values come from filtros, read without a null check, so
                    // access-log requests must include filtros; the cancellation token goes to the
                    // query.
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
                    // Item1 replaces any data the caller sent; the command is modified in place.
                    request.data = logsAcesso.Item1;
                    break;

                case TiposArquivos.LogOperacao:
                    // Operation logs are filtered by dates, hours, operador, funcao, start and
                    // limit only.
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
                    // Only this path uses caller data, reshaped by ToClass according to
                    // tipoArquivo.
                    request.data = _gerarArquivoService.ToClass(request.data, request.tipoArquivo);
                    break;
            }

            Result.Dados = _gerarArquivoService.GerarExcel(request.data, request.tipoArquivo, request.ocultarColunas);
            Result.Sucesso = true;

            Result.StatusCode = 200;
            return Result;
        }
    }
}
