/*
 * Person counts as long values: total, with and without card, with provisional card, Foto1 to
 * Foto3, and without photo.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class EstatisticasPessoas
    {
        #region Props
        public long total { get; set; }
        public long comCartao { get; set; }
        public long semCartao { get; set; }
        public long comProvisorio { get; set; }
        public long Foto1 { get; set; }
        public long Foto2 { get; set; }
        public long Foto3 { get; set; }
        public long semFoto { get; set; }
        #endregion
    }
}
