/*
 * Builds Portuguese warning texts for sending people to face-recognition devices. These cover a
 * missing or disabled person, no access schedule, no card or no active card, no photo, no linked
 * area, and an offline or disabled reader. Most messages are keyed by the person's PIN; the reader
 * messages take either no argument or the device name.
 */
namespace PeldeTor.Domain.DomainMessages.Warnings
{
    public static class FacialWarnings
    {
        public static string PessoaNaoEncontrada(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não foi encontrada";
        }
        /// <summary>
        /// Despite the name, the returned text states that the person is disabled.
        /// </summary>
        public static string PessoaNaoDesabilitada(string PIN)
        {
            return $"A pessoa com o PIN {PIN} está desabilitada.";
        }
        public static string PessoaNaoTemAcessoConfigurado(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não tem um horário de acesso configurado.";
        }
        public static string PessoaNaoTemCartao(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não tem nenhum cartão associado.";
        }
        public static string PessoaNaoTemCartaoHabilitado(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não tem um cartão ativo.";
        }
        public static string PessoaNaoTemFoto(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não tem nenhuma foto cadastrada.";
        }
        public static string PessoaTemNenhumaAreaAssociada(string PIN)
        {
            return $"A pessoa com o PIN {PIN} não tem nenhuma área associada.";
        }
        /// <summary>
        /// This text is interpolated but has no placeholders, so it is always the same sentence.
        /// </summary>
        public static string LeitorOfflineInformacoesNaoEnviadas()
        {
            return $"O leitor está offline no momento e por isso não foi possivel enviar as informações.";
        }
        public static string LeitorDesabilitado(string facial)
        {
            return $"O leitor {facial} está desabilitado.";
        }
    }
}
