/*
 * Groupings passed as tipoFiltro to FiltrarQuantidadeDeAcessosAsync, valued from zero.
 */
namespace PeldeTor.Domain.Enums
{
    public enum QuantidadeAcessosEnum
    {
        Empresa,
        Area,
        PIN,
        Nome,
        PessoasDistintas,
        Categoria
    }
}
