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
        Intelbras = 4,
        UniwellDahua = 5,
        // Other spellings the code uses for the same types; declared after the names above so
        // ToString keeps giving those.
        Hikivision = HikVision,
        RPD725 = Intelbras
    }
}
