/*
 * Handles sessions with a device over its HTTP endpoints. LoginAsync posts the stored user and
 * password to login.fcgi and writes the returned session token onto the entity. ChecarSessaoAsync
 * posts that token to session_is_valid.fcgi and clears it when the device does not confirm it, so
 * the entity then holds no session until the next login. Both methods change the entity passed in
 * and log through IFileLoggerService. They return false instead of throwing when an exception
 * occurs.
 */
using Hardwareless.Application.Interfaces;
using Hardwareless.Domain.Entities;
using System;
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace Hardwareless.Infra.ExternalServices
{
    public class LoginService : ILoginService
    {
        private readonly HttpClient _client;
        private readonly IFileLoggerService _logger;

        public LoginService(HttpClient client, IFileLoggerService logger)
        {
            _client = client;
            _logger = logger;
        }

        public async Task<bool> ChecarSessaoAsync(Domain.Entities.Hardwareless equipamento)
        {
            // The session travels in the query string without URL encoding, and a null Sessao
            // produces an empty session value.
            var url = $"http://{equipamento.Ip}/session_is_valid.fcgi?session={equipamento.Sessao}";
            try
            {
                // The endpoint receives an empty JSON object as its body.
                var response = await _client.PostAsync(url, new StringContent("{}", Encoding.UTF8, "application/json"));
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    using var doc = JsonDocument.Parse(json);
                    // The result is true only when the property exists and is JSON true. A
                    // non-boolean value makes GetBoolean throw, which leads to the catch, where
                    // Sessao is left unchanged.
                    if (doc.RootElement.TryGetProperty("session_is_valid", out var valid) && valid.GetBoolean())
                        return true;
                }
                await _logger.LogAsync("HARDWARE", $"Sessão expirada ou inválida para {equipamento.Ip}.");
                // This runs both for a non-success status and for a reply of false or a missing
                // flag.
                equipamento.Sessao = null;
                return false;
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Exceção ao checar sessão no equipamento {equipamento.Ip}: {ex.Message}", ex);
                return false;
            }
        }

        public async Task<bool> LoginAsync(Domain.Entities.Hardwareless equipamento)
        {
            // The anonymous object serializes to a body with "login" and "password" keys.
            var content = new StringContent(
                JsonSerializer.Serialize(new { login = equipamento.Usuario, password = equipamento.Senha }),
                Encoding.UTF8,
                "application/json"
            );
            var url = $"http://{equipamento.Ip}/login.fcgi";
            try
            {
                var resp = await _client.PostAsync(url, content);
                if (resp.IsSuccessStatusCode)
                {
                    var json = await resp.Content.ReadAsStringAsync();
                    using var doc = JsonDocument.Parse(json);
                    // A missing "session" key makes GetProperty throw and leads to the catch. A
                    // JSON null becomes " - ", which passes the check below, while an empty string
                    // fails it.
                    equipamento.Sessao = doc.RootElement.GetProperty("session").GetString() ?? " - ";
                    if (!string.IsNullOrEmpty(equipamento.Sessao))
                    {
                        await _logger.LogAsync("HARDWARE", $"Login realizado com sucesso no equipamento {equipamento.Ip}");
                        return true;
                    }
                    else
                    {
                        await _logger.LogErroAsync("HARDWARE", $"Sessão não obtida após login no equipamento {equipamento.Ip}");
                        return false;
                    }
                }
                else
                {
                    // On a non-success status, the existing Sessao is not touched.
                    await _logger.LogErroAsync("HARDWARE", $"Falha HTTP ao logar no equipamento {equipamento.Ip}: {resp.StatusCode}");
                    return false;
                }
            }
            catch (Exception ex)
            {
                await _logger.LogErroAsync("HARDWARE", $"Exceção ao logar no equipamento {equipamento.Ip}: {ex.Message}", ex);
                return false;
            }
        }
    }
}
