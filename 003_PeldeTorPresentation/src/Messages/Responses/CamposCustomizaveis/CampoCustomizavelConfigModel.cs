/*
 * Configuration of a custom field: its Parameter name and TamanhoCampo size, plus nullable
 * Habilitado, Obrigatorio, Pessoa and Visitante flags.
 */
namespace PeldeTor.Presentation.Messages.Responses.CamposCustomizaveis
{
    public class CampoCustomizavelConfigModel
    {
        public int ID { get; set; }
        public string Parametro { get; set; }
        public int TamanhoCampo { get; set; }
        public short? Habilitado { get; set; }
        public short? Obrigatorio { get; set; }
        public short? Pessoa { get; set; }
        public short? Visitante { get; set; }
    }
}
