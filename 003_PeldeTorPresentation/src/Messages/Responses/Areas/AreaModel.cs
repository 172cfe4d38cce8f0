/*
 * Area returned to clients; Externo is required, while Ativo and AntiDuplaEntrada may be null.
 */
namespace PeldeTor.Presentation.Messages.Responses.Areas
{
    public class AreaModel
    {
        public int ID { get; set; }
        public string Descricao { get; set; }
        public short? Ativo { get; set; }
        public short? AntiDuplaEntrada { get; set; }
        public short Externo { get; set; }
    }
}
