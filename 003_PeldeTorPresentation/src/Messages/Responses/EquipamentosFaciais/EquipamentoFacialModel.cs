/*
 * Facial device as returned to clients. It holds the stored settings from the create request plus
 * the linked area, the full access profiles, an online flag and a person count. Tipo is a plain
 * int here, not the enum used on input. TotalPessoas is a long, matching the Quantidade in
 * AtualizarQuantidadePessoas.
 */
using PeldeTor.Presentation.Messages.Responses.Acessos;
using PeldeTor.Presentation.Messages.Responses.Areas;

namespace PeldeTor.Presentation.Messages.Responses.EquipamentosFaciais
{
    public class EquipamentoFacialModel
    {
        public int ID { get; set; }
        public string Descricao { get; set; }
        public int Tipo { get; set; }
        public string URL { get; set; }
        public string? Observacao { get; set; }
        public short Ativo { get; set; }
        public string? Porta { get; set; }
        public string? User { get; set; }
        public string? Senha { get; set; }
        public AreaModel Area { get; set; }
        public List<AcessoModel> Acessos { get; set; }
        public bool Online { get; set; }
        public long TotalPessoas { get; set; }
        public short PassagemAutomatica { get; set; }
        public int TempoRele { get; set; }
        public short BaixaAutomaticaVisitante { get; set; }
        public short BaixaAutomaticaProvisorio { get; set; }
        public string? ServidorEventos { get; set; }
        public string? Series { get; set; }
        public short? ValidacaoOnline { get; set; }
    }
}
