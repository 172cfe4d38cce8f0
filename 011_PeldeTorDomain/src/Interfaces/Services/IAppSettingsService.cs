/*
 * Reads settings as an AppSettings model, answers requerSenhaForte as a bool, and takes updates as
 * two untyped dynamic objects, APISettings and FrontSettings.
 */
using PeldeTor.Domain.Models.Settings;

namespace PeldeTor.Domain.Interfaces.Services
{
    public interface IAppSettingsService
    {
        bool requerSenhaForte();
        AppSettings GetAppSettings();
        void AtualizarAppSettingsAPI(dynamic APISettings, dynamic FrontSettings);
    }
}
