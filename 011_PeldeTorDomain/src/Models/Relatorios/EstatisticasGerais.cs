/*
 * General counts as long values: people, visitors, cards, faciais, companies, departments,
 * categories, holidays and areas, each zero until set.
 */
namespace PeldeTor.Domain.Models.Relatorios
{
    public class EstatisticasGerais
    {
        #region Props
        public long pessoas { get; set; }
        public long visitantes { get; set; }
        public long cartoes { get; set; }
        public long faciais { get; set; }
        public long empresas { get; set; }
        public long departamentos { get; set; }
        public long categorias { get; set; }
        public long feriados { get; set; }
        public long areas { get; set; }
        #endregion
    }
}
