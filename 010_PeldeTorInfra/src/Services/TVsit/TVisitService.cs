/*
 * Stamps a person record with the configured condominium id and posts it as JSON to an external
 * HTTP API. Failures come back as a returned string rather than an exception.
 */
using System;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PeldeTor.Domain.Interfaces.Services;
using PeldeTor.Domain.Models.TVisit;
using PeldeTor.Infra.Settings;

namespace PeldeTor.Infra.Services.TVsit
{

    public class TVisitService : ITVisitService
    {
        private readonly APISettings _ApiSettings;

        public TVisitService(IAppSettingsService appSettingsService)
        {
            _ApiSettings = appSettingsService.GetAppSettings().APISettings as APISettings;
        }

        public async Task<string> AdicionarOuAtualizarPessoa(PessoaTVisit pessoa)
        {
            // Overwrites any id the caller set, so the configured value always wins.
            pessoa.id_Condominio = _ApiSettings.idCondominioTVisit;

            // A zero or negative configured id skips the HTTP call entirely.
            if (pessoa.id_Condominio > 0)
            {
                using (var httpClient = new HttpClient())
                {
                    // The relative path below resolves against this base, so a base without a
                    // trailing slash loses its last path segment.
                    httpClient.BaseAddress = new Uri(_ApiSettings.urlTVisit);

                    var json = JsonConvert.SerializeObject(pessoa);
                    var content = new StringContent(json, Encoding.UTF8, "application/json");

                    var response = await httpClient.PostAsync("api/Pessoas/CriarOuAtualizar", content);

                    if (response.IsSuccessStatusCode)
                    {
                        return "Foto enviada com sucesso!";
                    }
                    // Returns the status code's enum name, e.g. "NotFound" for 404.
                    return response.StatusCode.ToString();
                }
            }
            else
            {
                return "ID do condominio não definido.";
            }
        }
    }
}
