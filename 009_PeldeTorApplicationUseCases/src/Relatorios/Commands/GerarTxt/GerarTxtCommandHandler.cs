/*
 * Creates a text-file MemoryStream for a GerarTxtCommand and returns it via the Result inherited
 * from BaseHandler. The handler first picks the rows. LogAcesso and LogOperacao load them from
 * their log repositories filtered by the command's filtros and store the list in request.data.
 * Every other type sends the caller's data through IGerarArquivoService.ToClass. GerarTxt then
 * receives the rows, the type and ocultarColunas, and the Result is set to success with status
 * 200. Failures are not caught, so an exception from a query or from GerarTxt propagates out.
 */
using PeldeTor.Application.Abstractions;
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.DomainMessages.Errors.Dashboard;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Interfaces.Repositories;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.LogAcesso;
using PeldeTor.Domain.Models.LogOperacao;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarTxt
{
    internal class GerarTxtCommandHandler
        : BaseHandler<MemoryStream>, ICommandHandler<GerarTxtCommand, MemoryStream>
    {
        private readonly IGerarArquivoService _gerarArquivoService;
        private readonly ILogAcessoRepository _logAcessoRepository;
        private readonly ILogOperacaoRepository _logOperacaoRepository;
        public GerarTxtCommandHandler(IGerarArquivoService gerarArquivoService, ILogAcessoRepository logAcessoRepository, ILogOperacaoRepository logOperacaoRepository)
        {
            _gerarArquivoService = gerarArquivoService;
            _logAcessoRepository = logAcessoRepository;
            _logOperacaoRepository = logOperacaoRepository;
        }

        public async Task<Result<MemoryStream>> Handle(GerarTxtCommand request, CancellationToken cancellationToken)
        {
            // Branches only settle request.data; the single GerarTxt call after the switch serves
            // all of them.
            switch (request.tipoArquivo)
            {
                case TiposArquivos.LogAcesso:
                    // The access-log query takes thirteen values from filtros without a null
                    // check, so requests of this type must provide filtros; cancellation flows to
                    // the query.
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
                    // Item1 overwrites the caller's data, so the command is modified in place.
                    request.data = logsAcesso.Item1;
                    break;

                case TiposArquivos.LogOperacao:
                    // Operation logs are narrowed by dates, hours, operador, funcao, start and
                    // limit.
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
                    // Only here is caller data used, converted by ToClass for the given
                    // tipoArquivo.
                    request.data = _gerarArquivoService.ToClass(request.data, request.tipoArquivo);
                    break;
            }

            Result.Dados = _gerarArquivoService.GerarTxt(request.data, request.tipoArquivo, request.ocultarColunas);
            Result.Sucesso = true;

            Result.StatusCode = 200;
            return Result;
        }
    }
}
