/*
 * Carries status, messages and optional data, and builds anonymous objects for JSON output.
 */
using System.Collections.Generic;
using System.Linq;

namespace PeldeTor.Domain.Shared
{
    public class BaseResult
    {
        public int StatusCode { get; set; }
        public bool Sucesso { get; set; }
        public List<Mensagens> Mensagens { get; set; } = new List<Mensagens>();

        /// <summary>
        /// Sucesso here ignores the stored property: true when no message is Error or Fatal, so
        /// empty or warnings-only gives true.
        /// </summary>
        public virtual object ToJson() =>
            new
            {
                Mensagens,
                Sucesso = !Mensagens.Where(m => m.Level == Enums.MensagemLevelEnum.Error || m.Level == Enums.MensagemLevelEnum.Fatal).Any()
            };
    }
    public class Result : BaseResult
    {

    }
    public class Result<TDomain> : Result
        where TDomain : class
    {
        public TDomain? Dados { get; set; }
        public int Quantidade { get; set; }
        public override object ToJson()
        {
            int qtd = 0;
            // Nonzero Quantidade wins; else Dados.Count is read dynamically, e.g. three items give
            // 3; if that throws, non-null Dados counts 1, null 0.
            try { qtd = Quantidade != 0 ? Quantidade : ((dynamic)Dados).Count; } catch { qtd = Dados is null ? 0 : 1; }
            return new
            {
                Dados,
                Mensagens,
                Sucesso = !Mensagens.Where(m => m.Level == Enums.MensagemLevelEnum.Error || m.Level == Enums.MensagemLevelEnum.Fatal).Any(),
                Quantidade = qtd
            };
        }
    }
}
