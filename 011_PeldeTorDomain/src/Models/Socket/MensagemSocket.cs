/*
 * Socket message: an enum type tag plus an untyped payload object.
 */
using PeldeTor.Domain.Enums;

namespace PeldeTor.Domain.Models.Socket
{
    public class MensagemSocket
    {
        public MensagemSocketEnum tipoMensagem { get; set; }
        public object Mensagem { get; set; }
    }
}
