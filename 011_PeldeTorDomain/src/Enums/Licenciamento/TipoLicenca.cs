/*
 * Licence types carrying explicit values from 5000 to 50000.
 */
namespace PeldeTor.Domain.Enums.Licenciamento
{
    public enum TipoLicenca
    {
        Mercury = 5000,
        Mars = 10000,
        Venus = 20000,
        Saturn = 50000
    }
}
