/*
 * Holds the input for defining a custom field: its parameter name, an int size, and four optional
 * flags that may be left out.
 */
namespace PeldeTor.Presentation.Messages.Requests.CamposCustomizaveis
{
    public class CriarCampoRequest
    {
        public string Parametro { get; set; }
        public int TamanhoCampo { get; set; }
        public short? Habilitado { get; set; }
        public short? Obrigatorio { get; set; }
        public short? Pessoa { get; set; }
        public short? Visitante { get; set; }
    }
}
