/*
 * Licensing module identifiers, numbered 101 to 106 with no gaps.
 */
namespace PeldeTor.Domain.Enums.Licenciamento
{
    public enum ModulosEnum
    {
        TConnectServidor = 101,
        TConnectTerminal = 102,
        FacialDahua = 103,
        TConsent = 104,
        FacialIntelbras = 105,
        FacialHikvision = 106
    }
}
