/*
 * Licence parameter codes 101 to 104, one per parameter.
 */
namespace PeldeTor.Domain.Enums.Licenciamento
{
    public enum ParametrosEnum
    {
        Quantidade = 101,
        Modelo = 102,
        Fabricante = 103,
        Validade = 104
    }
}
