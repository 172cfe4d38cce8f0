/*
 * Socket message kinds; AtualizarAppSettings is an alias equal to 1.
 */
namespace PeldeTor.Domain.Enums
{
    public enum MensagemSocketEnum
    {
        AtualizarAppSettingsServidor = 1,
        AtualizarAppSettings = AtualizarAppSettingsServidor
    }
}
