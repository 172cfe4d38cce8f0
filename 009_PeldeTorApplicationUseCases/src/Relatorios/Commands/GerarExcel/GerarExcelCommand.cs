/*
 * Request for an Excel file: tipoArquivo picks where the rows come from, filtros feed the log
 * queries, data carries caller rows, ocultarColunas reaches the generator.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.GerarArquivos;
using PeldeTor.Domain.Shared;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarExcel
{
    public record GerarExcelCommand : ICommand<MemoryStream>
    {
        public object data { get; set; }
        public TiposArquivos tipoArquivo { get; set; }
        public Filtros? filtros { get; set; }
        public OcultarColunas? ocultarColunas { get; set; }
    }
}
