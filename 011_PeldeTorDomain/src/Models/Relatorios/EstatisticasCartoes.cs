/*
 * Card counts as long values, split into in use and free for permanent, provisional, visitor and
 * vehicle cards.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class EstatisticasCartoes
    {
        #region Props
        public long permanenteUso { get; set; }
        public long permanenteLivre { get; set; }
        public long provisorioUso { get; set; }
        public long provisorioLivre { get; set; }
        public long visitantesUso { get; set; }
        public long visitantesLivre { get; set; }
        public long veiculoUso { get; set; }
        public long veiculoLivre { get; set; }
        #endregion
    }
}
