/*
 * Vehicle returned to clients: its ID plus optional plate, make, model and colour.
 */
namespace PeldeTor.Presentation.Messages.Responses.Veiculos
{
    public class VeiculoModel
    {
        public int ID { get; set; }
        public string? Placa { get; set; }
        public string? Marca { get; set; }
        public string? Modelo { get; set; }
        public string? Cor { get; set; }
    }
}
