/*
 * Carries what is needed to register a facial device: a description, the device type as an enum, a
 * URL, an optional port and credentials, optional access ids, and device settings such as
 * TempoRele and Series. Nullable members may be left out by the client, while the non-nullable
 * short and int members fall back to 0 when absent.
 */
using PeldeTor.Domain.Enums;

namespace PeldeTor.Presentation.Messages.Requests.EquipamentosFaciais
{
    public class CriarEquipamentoFacialRequest
    {
        public string Descricao { get; set; }
        public TipoEquipamentoFacialEnum Tipo { get; set; }
        public string URL { get; set; }
        public string? Observacao { get; set; }
        public short Ativo { get; set; }
        public string? Porta { get; set; }
        public string? User { get; set; }
        public string? Senha { get; set; }
        public List<int>? Acessos { get; set; }
        public short PassagemAutomatica { get; set; }
        public int TempoRele { get; set; }
        public short BaixaAutomaticaVisitante { get; set; }
        public short BaixaAutomaticaProvisorio { get; set; }
        public string? ServidorEventos { get; set; }
        public string? Series { get; set; }
        public short? ValidacaoOnline { get; set; }
    }
}
