/*
 * Provides the Portuguese messages for licensing failures: no license, an invalid, server-bound or
 * expired license, operators without license permissions, and limits on simultaneous connections,
 * cards and facial equipment. All methods are static and stateless and only place their argument
 * into a fixed sentence.
 */
namespace PeldeTor.Domain.DomainMessages.Errors.Licenciamento
{
    public static class LicenciamentoErrors
    {
        public static string NaoLicenciado()
        {
            return $"O T-Connect não está licenciado.";
        }

        public static string LicencaInvalida()
        {
            return $"A licença não é valida.";
        }

        public static string LicencaInvalidaNesseServidor()
        {
            return $"A licença não é valida nesse servidor.";
        }

        public static string LicencaExpirada()
        {
            return $"A licença expirou.";
        }

        public static string OperadorNaoTemPermissao(string operador)
        {
            return $"O operador {operador} não tem permissão para fazer o licenciamento.";
        }

        public static string OperadorNaoTemPermissaoLer(string operador)
        {
            return $"O operador {operador} não tem permissão para ver a licença.";
        }

        /// <summary>
        /// The int is the configured maximum, not the current count; passing 10 gives "O número
        /// máximo de 10 conexões simultâneas já foi atingido."
        /// </summary>
        public static string MaximoUsuariosSimultaneosAtingido(int maximo)
        {
            return $"O número máximo de {maximo} conexões simultâneas já foi atingido.";
        }

        /// <summary>
        /// The Excedido variants say the limit has already been passed, while the SeraExcedido
        /// variants say an operation would pass it; both print only the maximum, such as 500.
        /// </summary>
        public static string MaximoCartoesExcedido(int maximo)
        {
            return $"O número máximo de {maximo} cartões cadastrados no sistema foi excedido.";
        }

        public static string MaximoCartoesSeraExcedido(int maximo)
        {
            return $"O número máximo de {maximo} cartões cadastrados no sistema será excedido.";
        }

        public static string MaximoFaciaisExcedido(int maximo)
        {
            return $"O número máximo de {maximo} equipamentos faciais cadastrados no sistema foi excedido.";
        }

        public static string MaximoFaciaisSeraExcedido(int maximo)
        {
            return $"O número máximo de {maximo} equipamentos faciais cadastrados no sistema será excedido.";
        }

        /// <summary>
        /// The type arrives as text and is printed exactly as given.
        /// </summary>
        public static string NaoPermiteTipoDeFacialInformado(string tipo)
        {
            return $"A licença atual não tem permissão para cadastrar equipamentos faciais do tipo {tipo}.";
        }
    }
}
