namespace PeldeTor.Servidor
{
    public class Worker : BackgroundService
    {
        internal static string _apiEndereco;
        internal static bool _licensed;
        public static CancellationToken _cancellationToken;

        protected override async Task ExecuteAsync(CancellationToken stoppingToken)
        {
            _cancellationToken = stoppingToken;

            if (!_licensed)
                throw new Exception("O T-Connect não está licenciado");

            await Task.Run(async () =>
            {
                while (!stoppingToken.IsCancellationRequested)
                {
                    await Task.Delay(5000, stoppingToken);
                }
            }, stoppingToken);
        }
    }
}
