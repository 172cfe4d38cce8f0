/*
 * Operator update payload, plus a create payload that adds only Senha. The nullable shorts stay
 * null when omitted, and Ativo defaults to 0.
 */
namespace PeldeTor.Presentation.Messages.Requests.Operadores
{
    public class AtualizarOperadorRequest
    {
        public string Nome { get; set; }
        public string Descricao { get; set; }
        public short Ativo { get; set; }
        public short? Coacao { get; set; }
        public short? TrocarSenha { get; set; }
        public short? FuncaoAutomatica { get; set; }
    }
    /// <summary>
    /// Because create extends update, every update field is also accepted on create.
    /// </summary>
    public class CriarOperadorRequest : AtualizarOperadorRequest
    {
        public string Senha { get; set; }
    }
}
