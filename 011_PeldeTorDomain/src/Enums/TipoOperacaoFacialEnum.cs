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
        DeleteAll,
        // Other names the callers use for the same operations.
        ADD = Insert,
        Create = Insert,
        Post = Update,
        Excluir = Delete,
        Pessoas_Remover = Delete,
        ExcluirTodos = DeleteAll
    }
}
