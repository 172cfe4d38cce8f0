namespace PeldeTor.Domain.Enums
{
    /// <summary>
    /// Vendor codes for facial terminals, also used as the terminal type id when counting terminals
    /// per type.
    /// </summary>
    public enum TipoEquipamentoFacialEnum
    {
        JVT = 1,
        HikVision = 2,
        Dahua = 3,
        Intelbras = 4
    }
}
