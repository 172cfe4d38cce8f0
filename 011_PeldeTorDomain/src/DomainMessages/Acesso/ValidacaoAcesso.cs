/*
 * Holds the Portuguese message texts for access outcomes: a request, authorization and completion,
 * a withdrawal, and denials for the person, the card, the facial device, the schedule or a
 * re-entry. It also has texts for a push-button release and for too many facial devices.
 */
namespace PeldeTor.Domain.DomainMessages.Acesso
{
    public static class ValidacaoAcesso
    {
        public static string EventoInvalido = "Evento inválido.";
        public static string AcessoSolicitado = "Acesso solicitado.";
        public static string AcessoAutorizado = "Acesso autorizado.";
        public static string AcessoRealizado = "Acesso realizado.";
        public static string DesistenciaAcesso = "Desistência de acesso.";
        public static string EntradaNegada = "Entrada Negada.";
        public static string PessoaDesabilitada = "Pessoa Desabilitada.";
        /// <summary>
        /// Four facial-device texts: the device is unknown, disabled, or has no linked area or
        /// access schedule that can be found.
        /// </summary>
        public static string EquipamentoFacialNaoEncontrado = "Equipamento facial não encontrado no sistema.";
        public static string EquipamentoFacialDesabilitado = "Equipamento facial desabilitado.";
        public static string EquipamentoFacialAreasNaoEncontradas = "Não foi possivel identificar a área associada ao equipamento facial.";
        public static string EquipamentoFacialAcessosNaoEncontrados = "Não foi possivel identificar os horários de acesso associados ao equipamento facial.";
        /// <summary>
        /// Card problems come in four texts: expired, disabled, no card linked, or an unknown card.
        /// </summary>
        public static string CartaoExpirado = "Cartão expirado.";
        public static string CartaoDesabilitado = "Cartão desabilitado.";
        public static string SemCartao = "Nenhum cartão associado.";
        public static string PessoaNaoIdentificada = "Pessoa não identificada.";
        /// <summary>
        /// Two re-entry texts, a general denial and a denial by time.
        /// </summary>
        public static string ReentradaNegada = "Reentrada negada.";
        public static string ReentradaNegadaTempo = "Reentrada negada por tempo.";
        public static string HorarioInvalido = "Horário de entrada inválido.";
        public static string LiberacaoPorBotoeira = "Liberação por botoeira.";
        public static string QuantidadeFaciaisExcedida = "Quantidade máxima de equipamentos faciais excedida.";
        public static string CartaoDesconhecido = "Cartão desconhecido.";
    }
}
