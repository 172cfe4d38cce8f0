/*
 * A hosted background service that fails at once unless AddQuartz marked it licensed. Otherwise it
 * starts the socket server on port 5004 without awaiting it, then idles in a five-second delay
 * loop until the host stops.
 */
using System.Net;
using PeldeTor.Domain.Interfaces.Services;

namespace PeldeTor.Servidor
{
    public class Worker : BackgroundService
    {
        /// <summary>
        /// Set in Program.Main from the API:Endereco configuration value.
        /// </summary>
        internal static string _apiEndereco;
        /// <summary>
        /// Set by QuartzConfiguration.AddQuartz before the host is built.
        /// </summary>
        internal static bool _licensed;
        public static CancellationToken _cancellationToken;
        private readonly ISocketService _socketService;

        public Worker(ISocketService socketService)
        {
            _socketService = socketService;
        }

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            // Kept in a static field so code outside dependency injection can observe host
            // shutdown.
            _cancellationToken = stoppingToken;

            if (!_licensed)
                throw new Exception("O T-Connect não está licenciado");

            // Receives the settings the API sends on port 5004 (AppSettingsService.AtualizarAppSettingsAPI).
            _ = _socketService.IniciarServidorAsync(IPAddress.Any.ToString(), 5004, stoppingToken);

            await Task.Run(async () =>
            {
                while (!stoppingToken.IsCancellationRequested)
                {
                    // When the token is cancelled, Task.Delay throws OperationCanceledException,
                    // which ends the loop.
                    await Task.Delay(5000, stoppingToken);
                }
            }, stoppingToken);
        }
    }
}
