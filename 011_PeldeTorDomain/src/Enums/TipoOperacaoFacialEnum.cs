namespace PeldeTor.Domain.Enums
{
    /// <summary>
    /// Pending-sync operations recorded for a facial terminal; DeleteAll clears every person on it.
    /// </summary>
    public enum TipoOperacaoFacialEnum
    {
        Insert,
        Update,
        Delete,
        DeleteAll
    }
}
