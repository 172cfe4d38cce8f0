/*
 * Carries the data, file type, filters and hidden-column settings for a command whose handler
 * returns the generated file as a MemoryStream.
 */
using PeldeTor.Application.Use_Cases.Interfaces;
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.GerarArquivos;

namespace PeldeTor.Application.Use_Cases.Relatorios.Commands.GerarTxt;

public record GerarTxtCommand : ICommand<MemoryStream>
{
    public object data { get; set; }
    public TiposArquivos tipoArquivo { get; set; }
    public Filtros filtros { get; set; }
    public OcultarColunas ocultarColunas { get; set; }
}
