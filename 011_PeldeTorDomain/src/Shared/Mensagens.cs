/*
 * Pairs message text with a severity level; the three factories differ only in the level they set.
 * Result serialization counts Error or Fatal as failure, and Mensagem defaults to an empty string.
 */
using PeldeTor.Domain.Enums;
using PeldeTor.Domain.Models.Socket;

namespace PeldeTor.Domain.Shared
{
    public class Mensagens
    {
        public MensagemLevelEnum Level { get; set; }
        public string Mensagem { get; set; } = string.Empty;

        public static Mensagens AddInformation(string mensagem)
            => new() { Mensagem = mensagem, Level = MensagemLevelEnum.Information };

        public static Mensagens AddWarning(string mensagem)
            => new() { Mensagem = mensagem, Level = MensagemLevelEnum.Warning };

        public static Mensagens AddError(string mensagem)
            => new() { Mensagem = mensagem, Level = MensagemLevelEnum.Error };
    }
}
