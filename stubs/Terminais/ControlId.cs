// Device stand-in for a ControlID access terminal as the Manager Hardwareless API drives it
// (002 LoginService, 007 HttpService and HardwarelessService): POST /*.fcgi with JSON bodies.
//  - login.fcgi {login, password} checks the terminal's user and password and opens a session;
//    session_is_valid.fcgi tells whether ?session= is open; every other call needs an open session
//    (401 otherwise).
//  - load_objects / create_objects / modify_objects / destroy_objects: tables by object name
//    (users, cards, qrcodes, access_rules, user_access_rules, portal_access_rules, time_zones,
//    access_rule_time_zones, time_spans, groups, user_groups, group_access_rules, devices,
//    user_images, ...), each row a JSON object with an id the terminal gives per table.
//    "where" is {object: {field: value}}; without it destroy empties the table. A user's
//    image_timestamp follows their user_images; destroying a user takes their rows in the tables
//    that hold a user_id.
//  - user_test_image.fcgi (image bytes): accepted when the bytes are a picture.
//  - set_configuration.fcgi {section: {key: value}} and set_system_time.fcgi go into the shared
//    Store (Config "controlid.section.key", Time), where GET /_store shows them; logo_change.fcgi
//    keeps the picture sent.
using System.Security.Cryptography;
using System.Text.Json.Nodes;

namespace Terminais;

public static class ControlId
{
    public static void MapControlId(this WebApplication app)
    {
        var store = app.Services.GetRequiredService<Store>();
        var tabelas = new Dictionary<string, List<JsonObject>>();
        var proximoId = new Dictionary<string, long>();
        var sessoes = new HashSet<string>();
        byte[]? logo = null;

        IResult Json(JsonNode node, int status = 200) => Results.Text(node.ToJsonString(), "application/json", statusCode: status);
        IResult Erro(int status, string mensagem) => Json(new JsonObject { ["error"] = mensagem }, status);
        List<JsonObject> Tabela(string nome) => tabelas.TryGetValue(nome, out var t) ? t : tabelas[nome] = new();
        static string? Texto(JsonNode? n) => n is JsonValue v && v.TryGetValue<string>(out var s) ? s : n?.ToJsonString();

        // The rows of the object that match every field of where.{object}.
        List<JsonObject> Filtrar(string nome, JsonNode? where)
        {
            var condicoes = where?[nome] as JsonObject;
            return Tabela(nome).Where(linha => condicoes == null || condicoes.All(c => Texto(linha[c.Key]) == Texto(c.Value))).ToList();
        }

        void AtualizarImagem(string userId)
        {
            var temImagem = Tabela("user_images").Any(i => Texto(i["user_id"]) == userId);
            foreach (var usuario in Tabela("users").Where(u => Texto(u["id"]) == userId))
                usuario["image_timestamp"] = temImagem ? DateTimeOffset.UtcNow.ToUnixTimeSeconds() : 0;
        }

        async Task<JsonNode> Corpo(HttpRequest request)
        {
            try { return await JsonNode.ParseAsync(request.Body) ?? new JsonObject(); }
            catch (System.Text.Json.JsonException) { return new JsonObject(); }
        }

        app.MapPost("/login.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            if (Texto(corpo["login"]) != store.User || Texto(corpo["password"]) != store.Password)
                return Erro(401, "Invalid login or password");
            var sessao = Convert.ToHexString(RandomNumberGenerator.GetBytes(12)).ToLowerInvariant();
            lock (store.Lock) sessoes.Add(sessao);
            return Json(new JsonObject { ["session"] = sessao });
        });

        app.MapPost("/session_is_valid.fcgi", (string? session) =>
        {
            lock (store.Lock) return Json(new JsonObject { ["session_is_valid"] = session != null && sessoes.Contains(session) });
        });

        var comSessao = app.MapGroup("").AddEndpointFilter(async (ctx, next) =>
        {
            string? sessao = ctx.HttpContext.Request.Query["session"];
            bool aberta;
            lock (store.Lock) aberta = sessao != null && sessoes.Contains(sessao);
            return aberta ? await next(ctx) : Erro(401, "Invalid session");
        });

        comSessao.MapPost("/load_objects.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            var nome = Texto(corpo["object"]) ?? "";
            var campos = (corpo["fields"] as JsonArray)?.Select(Texto).ToList();
            lock (store.Lock)
            {
                var linhas = new JsonArray();
                foreach (var linha in Filtrar(nome, corpo["where"]))
                {
                    var copia = new JsonObject();
                    foreach (var (campo, valor) in linha)
                        if (campos == null || campos.Contains(campo))
                            copia[campo] = valor?.DeepClone();
                    linhas.Add(copia);
                }
                return Json(new JsonObject { [nome] = linhas });
            }
        });

        comSessao.MapPost("/create_objects.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            var nome = Texto(corpo["object"]) ?? "";
            if (corpo["values"] is not JsonArray valores || valores.Count == 0)
                return Erro(400, "values missing");
            lock (store.Lock)
            {
                if (nome == "user_images" && valores.Any(v => !Tabela("users").Any(u => Texto(u["id"]) == Texto(v?["user_id"]))
                                                          || !Terminal.IsPicture(Base64(Texto(v?["image"])))))
                    return Erro(400, "user_images: unknown user or not a picture");
                var ids = new JsonArray();
                foreach (var valor in valores.OfType<JsonObject>())
                {
                    var id = proximoId[nome] = proximoId.GetValueOrDefault(nome) + 1;
                    var linha = (JsonObject)valor.DeepClone();
                    linha["id"] = id;
                    if (nome == "users" && linha["image_timestamp"] == null)
                        linha["image_timestamp"] = 0;
                    Tabela(nome).Add(linha);
                    if (nome == "user_images")
                        AtualizarImagem(Texto(linha["user_id"])!);
                    ids.Add(id);
                }
                return Json(new JsonObject { ["ids"] = ids });
            }
        });

        comSessao.MapPost("/modify_objects.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            var nome = Texto(corpo["object"]) ?? "";
            if (corpo["values"] is not JsonObject valores)
                return Erro(400, "values missing");
            lock (store.Lock)
            {
                var linhas = Filtrar(nome, corpo["where"]);
                foreach (var linha in linhas)
                    foreach (var (campo, valor) in valores)
                        if (campo != "id")
                            linha[campo] = valor?.DeepClone();
                return Json(new JsonObject { ["changes"] = linhas.Count });
            }
        });

        comSessao.MapPost("/destroy_objects.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            var nome = Texto(corpo["object"]) ?? "";
            lock (store.Lock)
            {
                var linhas = Filtrar(nome, corpo["where"]);
                Tabela(nome).RemoveAll(linhas.Contains);
                if (nome == "users")
                {
                    var usuarios = linhas.Select(l => Texto(l["id"])).ToHashSet();
                    foreach (var tabela in tabelas.Values)
                        tabela.RemoveAll(l => l["user_id"] != null && usuarios.Contains(Texto(l["user_id"])));
                }
                if (nome == "user_images")
                    foreach (var userId in linhas.Select(l => Texto(l["user_id"])!).Distinct())
                        AtualizarImagem(userId);
                return Json(new JsonObject { ["changes"] = linhas.Count });
            }
        });

        comSessao.MapPost("/set_configuration.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            lock (store.Lock) Terminal.Flatten(corpo, "controlid", store.Config);
            return Json(new JsonObject());
        });

        comSessao.MapPost("/set_system_time.fcgi", async (HttpRequest request) =>
        {
            var corpo = await Corpo(request);
            int Parte(string k) => int.TryParse(Texto(corpo[k]), out var v) ? v : -1;
            try
            {
                var hora = new DateTime(Parte("year"), Parte("month"), Parte("day"), Parte("hour"), Parte("minute"), Parte("second"));
                lock (store.Lock) store.Time = hora.ToString("yyyy-MM-ddTHH:mm:ss");
                return Json(new JsonObject());
            }
            catch (ArgumentOutOfRangeException)
            {
                return Erro(400, "invalid date");
            }
        });

        comSessao.MapPost("/user_test_image.fcgi", async (HttpRequest request) =>
        {
            var imagem = await Bytes(request);
            return Terminal.IsPicture(imagem)
                ? Json(new JsonObject { ["success"] = true, ["errors"] = new JsonArray() })
                : Json(new JsonObject { ["success"] = false, ["errors"] = new JsonArray(new JsonObject { ["code"] = 1, ["message"] = "Imagem inválida" }) });
        });

        comSessao.MapPost("/logo_change.fcgi", async (HttpRequest request) =>
        {
            var imagem = await Bytes(request);
            if (!Terminal.IsPicture(imagem))
                return Erro(400, "not a picture");
            lock (store.Lock) logo = imagem;
            return Json(new JsonObject());
        });
    }

    static byte[] Base64(string? texto)
    {
        try { return Convert.FromBase64String(texto ?? ""); }
        catch (FormatException) { return []; }
    }

    static async Task<byte[]> Bytes(HttpRequest request)
    {
        using var memoria = new MemoryStream();
        await request.Body.CopyToAsync(memoria);
        return memoria.ToArray();
    }
}
