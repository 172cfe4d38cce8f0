/*
 * Builds and runs the host as a Windows service, wiring Serilog from configuration, dependency
 * injection, the Worker and the licence-gated Quartz jobs, then copies the API address into Worker
 * and starts a certificate batch file before blocking in host.Run.
 */
using System.Diagnostics;
using Serilog;

namespace PeldeTor.Servidor
{
    internal class Program
    {
        static void Main(string[] args)
        {
            HostApplicationBuilder builder = Host.CreateApplicationBuilder(args);

            builder.Services.AddWindowsService(options =>
            {
                options.ServiceName = "T-Connect Servidor";
            });

            builder.Services.AddSerilog((context, configuration) => configuration.ReadFrom.Configuration(builder.Configuration));

            builder.Services.AddDependencyInjection(builder.Configuration);

            builder.Services.AddHostedService<Worker>();

            // Must follow AddDependencyInjection, because AddQuartz builds a provider from the
            // registrations made so far to resolve the licence repository.
            builder.AddQuartz();

            Worker._apiEndereco = builder.Configuration.GetSection("API").GetSection("Endereco").Value;

            ProcessStartInfo startInfo = new ProcessStartInfo()
            {
                FileName = "cmd.exe",
                Arguments = "/C gerarCertificado.bat",
                CreateNoWindow = true,
                UseShellExecute = false,
            };
            // Process.Start does not wait, so the batch file runs alongside host startup.
            Process.Start(startInfo);

            IHost host = builder.Build();
            host.Run();
        }
    }
}
