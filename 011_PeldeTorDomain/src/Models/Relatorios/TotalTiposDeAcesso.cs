/*
 * Counts successful, requested and refused accesses for one date held as text, each starting at
 * zero.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class TotalTiposDeAcesso
    {
        #region Propriedades
        public int quantidadeSucesso { get; set; } = 0;
        public int quantidadeSolicitado { get; set; } = 0;
        public int quantidadeRecusado { get; set; } = 0;
        public string data { get; set; }
        #endregion
    }
}
