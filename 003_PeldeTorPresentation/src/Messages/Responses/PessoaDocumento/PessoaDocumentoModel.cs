/*
 * Document attached to a person: its config id, number and validity date string.
 */
namespace PeldeTor.Presentation.Messages.Responses.PessoaDocumento
{
    public class PessoaDocumentoModel
    {
        public int id_DocumentoConfig { get; set; }
        public string dsc_NumDocumento { get; set; }
        public string dt_Validade { get; set; }
    }
}
