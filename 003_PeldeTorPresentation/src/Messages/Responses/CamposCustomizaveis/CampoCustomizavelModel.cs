/*
 * One custom field value for a person, keyed by configuration id and PIN.
 */
namespace PeldeTor.Presentation.Messages.Responses.CamposCustomizaveis
{
    public class CampoCustomizavelModel
    {
        public int id_Configuracao { get; set; }
        public string PIN { get; set; }
        public string Valor { get; set; }
    }
}
