/*
 * One access event: nullable strings for person, card, area, photo and device, plus whether access
 * happened and an optional message.
 */
namespace PeldeTor.Domain.Models.Acessos;

public class PessoaEvento
{
        public string? PIN { get; set; }
        public string? Nome { get; set; }
        public string? Cartao { get; set; }
        public string? Area { get; set; }
        public string? Foto { get; set; }
        public string? EquipamentoFacial { get; set; }
        public bool AcessoRealizado { get; set; }
        public string? Mensagem { get; set; }
}
