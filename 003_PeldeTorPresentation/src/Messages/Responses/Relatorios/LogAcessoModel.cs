/*
 * One access-log row: the nested person and card when present, the area as a string, date and hour
 * strings, and a message.
 */
using PeldeTor.Presentation.Messages.Responses.Cartoes;
using PeldeTor.Presentation.Messages.Responses.Pessoas;

namespace PeldeTor.Presentation.Messages.Responses.Relatorios
{
    public class LogAcessoModel
    {
        public int ID { get; set; }
        public PessoaModel? Pessoa { get; set; }
        public CartaoModel? Cartao{ get; set; }
        public string? Area { get; set; }
        public string? Data { get; set; }
        public string? Hora { get; set; }
        public string? Mensagem { get; set; }
    }
}
