/*
 * Input for file generation. The data member is dynamic, so its members are resolved only at run
 * time. The filters and hidden-column settings are optional.
 */
using PeldeTor.Domain.Models.GerarArquivos;

namespace PeldeTor.Presentation.Messages.Requests.Relatorios
{
    public class GerarArquivoRequest
    {
        public dynamic data { get; set; }
        public Filtros? filtros { get; set; }
        public OcultarColunas? ocultarColunas { get; set; }
    }
}
