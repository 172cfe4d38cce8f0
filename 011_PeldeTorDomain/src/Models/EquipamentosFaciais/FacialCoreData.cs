/*
 * Person data for a facial device: PIN, internal card number, name, photo and integer access ids,
 * all nullable.
 */
namespace PeldeTor.Domain.Models.EquipamentosFaciais;

public class FacialCoreData
{
    public string? Pin { get; set; }
    public string? NumeroInternoCartao { get; set; }
    public string? Nome { get; set; }
    public string? Foto { get; set; }
    public List<int>? Acessos { get; set; }
}
