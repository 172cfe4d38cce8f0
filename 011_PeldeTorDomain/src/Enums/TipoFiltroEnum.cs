/*
 * Filter kinds from zero; Documentos shares Documento's value, 2.
 */
namespace PeldeTor.Domain.Enums
{
    public enum TipoFiltroEnum
    {
        PIN,
        Nome,
        Documento,
        Ano,
        Mes,
        Dia,
        Documentos = Documento
    }
}
