/*
 * Holds string constants: an expected system name and the Portuguese error messages for failed
 * decryption, an invalid license and a license that is invalid on this server.
 */
#nullable enable
namespace LicenseNew
{
    public static class Constantes
    {
        public const string TConnect = "T-Connect";
        public const string LicenseIsNull = "Falha ao descriptografar licença";
        public const string LicenseIsNotValid = "A licença não é valida";
        public const string LicenseIsNotValidOnThisServer = "A licença não é valida nesse servidor";
    }
}
