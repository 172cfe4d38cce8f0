/*
 * Photo reference: a hash string and its sequence number.
 */
namespace PeldeTor.Presentation.Messages.Responses.Fotos
{
    public class FotoModel
    {
        public string dsc_HashFoto { get; set; }
        public short dsc_Sequencia { get; set; }
    }
}
