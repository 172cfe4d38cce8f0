// Device stand-in for the facial terminals the code drives: Dahua CGI (/cgi-bin/..., Dahua.cs),
// Hikvision ISAPI (/ISAPI/..., Hikvision.cs) and ControlID (/*.fcgi, ControlId.cs), answered from
// one in-memory store (Store.cs). Digest (MD5, qop=auth) is challenged and checked on /cgi-bin,
// /ISAPI and /LOCALS; the Dahua probe (global.cgi without action), GET / and /_store need none.
//
// Start:  dotnet Terminais.dll <port> [user] [password]      (user and password default to admin/admin)
//    or:  dotnet run --project stubs/Terminais -- <port> [user] [password]
// Listens on http://127.0.0.1:<port> only. In a test, Terminal.Build(port, user, password) gives the
// same app to start in-process; its Store is in app.Services.
//
// GET  /_store                 the store as JSON (users, cards, faces, faceLibs, config, door, time,
//                              remoteChecks, accessRecords)
// POST /_store/accessRecords   {userId, cardNo, name, time?, minor?}: a passage the terminal logs
using System.Collections.Concurrent;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.AspNetCore.Http.Features;
using Terminais;

var port = args.Length > 0 ? int.Parse(args[0]) : throw new ArgumentException("uso: Terminais <porta> [usuario] [senha]");
Terminal.Build(port, args.Length > 1 ? args[1] : "admin", args.Length > 2 ? args[2] : "admin").Run();

namespace Terminais
{
    public static class Terminal
    {
        const string Realm = "Terminais";

        public static WebApplication Build(int port, string user = "admin", string password = "admin")
        {
            var builder = WebApplication.CreateBuilder();
            builder.WebHost.UseUrls($"http://127.0.0.1:{port}");
            builder.Logging.SetMinimumLevel(LogLevel.Warning);
            var store = new Store(user, password);
            var nonces = new ConcurrentDictionary<string, bool>();
            builder.Services.AddSingleton(store);
            var app = builder.Build();

            app.Use(async (ctx, next) =>
            {
                var path = ctx.Request.Path.Value ?? "";
                var guarded = path.StartsWith("/cgi-bin/") || path.StartsWith("/ISAPI/") || path.StartsWith("/LOCALS/");
                var probe = path == "/cgi-bin/global.cgi" && !ctx.Request.Query.ContainsKey("action");
                if (!guarded || probe || DigestOk(ctx, store, nonces))
                {
                    await next();
                    return;
                }
                var nonce = Convert.ToHexString(RandomNumberGenerator.GetBytes(16)).ToLowerInvariant();
                nonces[nonce] = true;
                ctx.Response.StatusCode = 401;
                ctx.Response.Headers.WWWAuthenticate = $"Digest realm=\"{Realm}\", qop=\"auth\", nonce=\"{nonce}\", opaque=\"{Realm}\", algorithm=MD5";
            });

            app.MapGet("/", () => Results.Text("OK"));
            app.MapGet("/_store", () => { lock (store.Lock) return Results.Json(store.Snapshot()); });
            app.MapPost("/_store/accessRecords", (AccessRecord r) =>
            {
                if (r.Time == default) r.Time = DateTime.Now;
                lock (store.Lock) store.AccessRecords.Add(r);
                return Results.Json(r);
            });
            app.MapDahua(store);
            app.MapHikvision(store);
            app.MapControlId();
            return app;
        }

        /// <summary>
        /// Checks an Authorization: Digest header (RFC 2617, MD5, qop=auth) against the store's user
        /// and password, for a nonce this terminal gave and the request line actually sent.
        /// </summary>
        static bool DigestOk(HttpContext ctx, Store store, ConcurrentDictionary<string, bool> nonces)
        {
            string? header = ctx.Request.Headers.Authorization;
            if (header is null || !header.StartsWith("Digest ", StringComparison.OrdinalIgnoreCase))
                return false;
            var p = Regex.Matches(header[7..], @"(\w+)\s*=\s*(?:""((?:[^""\\]|\\.)*)""|([^\s,]*))")
                .ToDictionary(m => m.Groups[1].Value.ToLowerInvariant(), m => m.Groups[2].Success ? m.Groups[2].Value : m.Groups[3].Value);
            string P(string k) => p.TryGetValue(k, out var v) ? v : "";
            var target = ctx.Features.Get<IHttpRequestFeature>()?.RawTarget ?? "";
            if (P("username") != store.User || P("realm") != Realm || P("qop") != "auth" || !nonces.ContainsKey(P("nonce")) || P("uri") != target)
                return false;
            var ha1 = Md5($"{store.User}:{Realm}:{store.Password}");
            var ha2 = Md5($"{ctx.Request.Method}:{P("uri")}");
            var expected = Md5($"{ha1}:{P("nonce")}:{P("nc")}:{P("cnonce")}:auth:{ha2}");
            return string.Equals(expected, P("response"), StringComparison.OrdinalIgnoreCase);
        }

        static string Md5(string s) => Convert.ToHexString(MD5.HashData(Encoding.UTF8.GetBytes(s))).ToLowerInvariant();

        /// <summary>Device replies keep their member names as written (the clients read some of them by exact name).</summary>
        public static readonly System.Text.Json.JsonSerializerOptions AsWritten = new() { PropertyNamingPolicy = null };

        /// <summary>True for the bytes of a JPEG, PNG or BMP picture.</summary>
        public static bool IsPicture(byte[] b) =>
            b.Length > 4 && ((b[0] == 0xFF && b[1] == 0xD8) || (b[0] == 0x89 && b[1] == 0x50 && b[2] == 0x4E && b[3] == 0x47) || (b[0] == 'B' && b[1] == 'M'));

        /// <summary>Writes every leaf of a JSON value into the settings as prefix.path = value.</summary>
        public static void Flatten(JsonNode? node, string prefix, IDictionary<string, string> into)
        {
            switch (node)
            {
                case JsonObject o:
                    foreach (var (k, v) in o) Flatten(v, $"{prefix}.{k}", into);
                    break;
                case JsonArray a:
                    for (var i = 0; i < a.Count; i++) Flatten(a[i], $"{prefix}[{i}]", into);
                    break;
                default:
                    into[prefix] = node?.ToString() ?? "";
                    break;
            }
        }
    }
}
