/*
 * Builds export files in memory. The Excel, CSV, text and PDF generators each take dynamic data, a
 * TiposArquivos value and an OcultarColunas setting, and each returns a MemoryStream. ToClass
 * converts the same dynamic data using only the file type.
 */
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.GerarArquivos;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface IGerarArquivoService
    {
        MemoryStream GerarExcel(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas);
        MemoryStream GerarCSV(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas);
        MemoryStream GerarTxt(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas);
        MemoryStream GerarPDF(dynamic data, TiposArquivos tipoArquivo, OcultarColunas ocultarColunas);
        dynamic ToClass(dynamic data, TiposArquivos tipoArquivo);
    }
}
