/*
 * Input for creating or updating an area; ind_Externo, unlike the nullable flags, reads 0 when
 * never set.
 */
namespace PeldeTor.Presentation.Messages.Requests.Areas
{
    public class CriarAreaRequest
    {
        public string Descricao { get; set; }
        public short? Ativo { get; set; }
        public short? AntiDuplaEntrada { get; set; }
        public short ind_Externo { get; set; }
    }
}
