/*
 * Severity levels valued 0 to 3, from Information up to Fatal.
 */
namespace PeldeTor.Domain.Enums
{
    public enum MensagemLevelEnum
    {
        Information,
        Warning,
        Error,
        Fatal
    }
}
