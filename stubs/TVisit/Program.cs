// Stand-in for the TVisit server's one endpoint the T-Connect API calls (TVisitService, 010):
// POST {urlTVisit}api/Pessoas/CriarOuAtualizar with a PessoaTVisit as JSON (PIN, Nome, Ativo,
// Email, id_Condominio). A person is kept per condominium and PIN: the first post creates it
// (201), later posts update it (200); a body without PIN or condominium is refused (400).
//
// Start:  dotnet TVisit.dll <port>      or:  dotnet run --project stubs/TVisit -- <port>
// Listens on http://127.0.0.1:<port> only. In a test, TVisit.Servidor.Build(port) gives the same
// app to start in-process; the people it holds are in its Pessoas service (app.Services).
//
// GET /_pessoas   the people held, as JSON
using System.Collections.Concurrent;
using TVisit;

var port = args.Length > 0 ? int.Parse(args[0]) : throw new ArgumentException("uso: TVisit <porta>");
Servidor.Build(port).Run();

namespace TVisit
{
    public record PessoaTVisit(string? PIN, string? Nome, bool Ativo, string? Email, int id_Condominio);

    /// <summary>People held by the stand-in, by condominium and PIN.</summary>
    public class Pessoas : ConcurrentDictionary<(int Condominio, string PIN), PessoaTVisit>;

    public static class Servidor
    {
        public static WebApplication Build(int port)
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            builder.Services.AddSingleton<Pessoas>();
            var app = builder.Build();

            app.MapPost("/api/Pessoas/CriarOuAtualizar", (PessoaTVisit pessoa, Pessoas pessoas) =>
            {
                if (string.IsNullOrWhiteSpace(pessoa.PIN) || pessoa.id_Condominio <= 0)
                    return Results.BadRequest("PIN e id_Condominio são obrigatórios.");
                var nova = pessoas.TryAdd((pessoa.id_Condominio, pessoa.PIN), pessoa);
                if (nova)
                    return Results.Created($"/api/Pessoas/{pessoa.PIN}", pessoa);
                pessoas[(pessoa.id_Condominio, pessoa.PIN)] = pessoa;
                return Results.Ok(pessoa);
            });
            app.MapGet("/_pessoas", (Pessoas pessoas) => Results.Json(pessoas.Values));
            return app;
        }
    }
}
