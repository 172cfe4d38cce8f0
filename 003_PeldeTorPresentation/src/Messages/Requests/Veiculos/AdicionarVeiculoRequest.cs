/*
 * Vehicle create payload; every field is nullable, so an empty body binds to all nulls.
 */
namespace PeldeTor.Presentation.Messages.Requests.Veiculos
{
    public class AdicionarVeiculoRequest
    {
        public string? Placa { get; set; }
        public string? Marca { get; set; }
        public string? Modelo { get; set; }
        public string? Cor { get; set; }
    }
}
