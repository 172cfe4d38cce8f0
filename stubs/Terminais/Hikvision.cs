// Device stand-in for a Hikvision facial terminal as 008_IntegrationHV drives it: ISAPI over HTTP
// (/ISAPI/..., JSON with ?format=json, XML for time, door and httpHosts), answered from the shared Store.
// Success is always {"statusCode":1,...}; errors are JSON in a 400 body (statusCode 3/6, subStatusCode,
// errorMsg: checkEmployeeNo for a user that exists, PicFeaturePoints for a face that is no picture).
//  - UserInfo Record / Search / Count / Delete (empty condition = all; a user goes with cards and face).
//  - CardInfo Record / Delete.  FDLib GET (none yet: statusCode 3 searchDatabaseElementError) / POST,
//    FDIDs numbered per library type.  FaceDataRecord: the hand-made multipart (FaceDataRecord JSON +
//    FaceImage).  FDSearch: an FPID the library holds filters to that face, one it does not hold
//    filters nothing, none given is all faces (upload checks its own FPID, import sends none).
//    faceURL is http://<host>/LOCALS/pic/... WITHOUT the port: the client adds the port itself.
//  - FDSearch/Delete, AcsEvent (from the access records), AcsCfg / CardReaderCfg / AntiSneakCfg /
//    CardReaderAntiSneakCfg / ClearAntiSneak (kept in the settings), remoteCheck (kept in remoteChecks),
//    System/time, RemoteControl/door, Door/param, Event/notification/httpHosts.
using System.Globalization;
using System.Text;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using System.Xml.Linq;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Net.Http.Headers;

namespace Terminais;

public static class Hikvision
{
    static IResult Ok(HttpContext ctx, object? extra = null)
    {
        var o = new JsonObject
        {
            ["requestURL"] = ctx.Request.Path.Value,
            ["statusCode"] = 1,
            ["statusString"] = "OK",
            ["subStatusCode"] = "ok"
        };
        if (extra != null)
            foreach (var (k, v) in JsonNode.Parse(System.Text.Json.JsonSerializer.Serialize(extra))!.AsObject().ToList())
                o[k] = v?.DeepClone();
        return Results.Text(o.ToJsonString(), "application/json");
    }

    static IResult Error(HttpContext ctx, int statusCode, string subStatusCode, string errorMsg) =>
        Results.Json(new
        {
            requestURL = ctx.Request.Path.Value,
            statusCode,
            statusString = statusCode == 3 ? "Device Error" : "Invalid Content",
            subStatusCode,
            errorMsg
        }, Terminal.AsWritten, statusCode: 400);

    static IResult XmlOk(HttpContext ctx) =>
        Results.Text($"<?xml version=\"1.0\" encoding=\"UTF-8\"?><ResponseStatus version=\"2.0\" xmlns=\"http://www.isapi.org/ver20/XMLSchema\"><requestURL>{ctx.Request.Path}</requestURL><statusCode>1</statusCode><statusString>OK</statusString><subStatusCode>ok</subStatusCode></ResponseStatus>", "application/xml");

    static IResult XmlError(HttpContext ctx) =>
        Results.Text($"<?xml version=\"1.0\" encoding=\"UTF-8\"?><ResponseStatus version=\"2.0\" xmlns=\"http://www.isapi.org/ver20/XMLSchema\"><requestURL>{ctx.Request.Path}</requestURL><statusCode>6</statusCode><statusString>Invalid Content</statusString><subStatusCode>badXmlContent</subStatusCode></ResponseStatus>", "application/xml", statusCode: 400);

    static async Task<JsonNode?> Json(HttpRequest req)
    {
        try { return JsonNode.Parse(await new StreamReader(req.Body).ReadToEndAsync()); }
        catch (System.Text.Json.JsonException) { return null; }
    }

    static async Task<XElement?> Xml(HttpRequest req)
    {
        try { return XDocument.Parse(await new StreamReader(req.Body).ReadToEndAsync()).Root; }
        catch (System.Xml.XmlException) { return null; }
    }

    static string? Leaf(XElement root, string name) => root.Descendants().FirstOrDefault(e => e.Name.LocalName == name)?.Value;

    static JsonObject UserJson(Store store, User u)
    {
        var o = u.UserInfo?.DeepClone().AsObject() ?? new JsonObject { ["employeeNo"] = u.Id, ["name"] = u.Name, ["userType"] = "normal" };
        o["numOfCard"] = store.Cards.Count(c => c.UserId == u.Id);
        o["numOfFace"] = store.Faces.Count(f => f.UserId == u.Id);
        return o;
    }

    static string Status(int total, int position, int returned) =>
        total == 0 ? "NO MATCH" : position + returned < total ? "MORE" : "OK";

    public static void MapHikvision(this WebApplication app, Store store)
    {
        const string acc = "/ISAPI/AccessControl";
        const string fd = "/ISAPI/Intelligent/FDLib";

        app.MapGet($"{acc}/UserInfo/Count", () =>
        {
            lock (store.Lock) return Results.Json(new { UserInfoCount = new { userNumber = store.Users.Count } }, Terminal.AsWritten);
        });

        app.MapPost($"{acc}/UserInfo/Search", async (HttpContext ctx) =>
        {
            var cond = (await Json(ctx.Request))?["UserInfoSearchCond"];
            if (cond == null) return Error(ctx, 6, "badJsonContent", "UserInfoSearchCond");
            var position = (int?)cond["searchResultPosition"] ?? 0;
            var max = (int?)cond["maxResults"] ?? 30;
            var wanted = (cond["EmployeeNoList"] as JsonArray)?.Select(e => e?["employeeNo"]?.ToString()).ToHashSet();
            lock (store.Lock)
            {
                var all = store.Users.Where(u => wanted == null || wanted.Count == 0 || wanted.Contains(u.Id)).ToList();
                var page = all.Skip(position).Take(max).Select(u => UserJson(store, u)).ToList();
                return Results.Text(new JsonObject
                {
                    ["UserInfoSearch"] = new JsonObject
                    {
                        ["searchID"] = cond["searchId"]?.ToString(),
                        ["responseStatusStrg"] = Status(all.Count, position, page.Count),
                        ["numOfMatches"] = page.Count,
                        ["totalMatches"] = all.Count,
                        ["UserInfo"] = new JsonArray(page.ToArray<JsonNode?>())
                    }
                }.ToJsonString(), "application/json");
            }
        });

        app.MapPost($"{acc}/UserInfo/Record", async (HttpContext ctx) =>
        {
            var info = (await Json(ctx.Request))?["UserInfo"] as JsonObject;
            var id = info?["employeeNo"]?.ToString();
            if (info == null || string.IsNullOrEmpty(id)) return Error(ctx, 6, "badParameters", "employeeNo");
            foreach (var t in new[] { "beginTime", "endTime" })
                if (info["Valid"]?[t] is { } v && !DateTime.TryParseExact(v.ToString(), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                    return Error(ctx, 6, "badParameters", "Valid");
            lock (store.Lock)
            {
                if (store.FindUser(id) != null) return Error(ctx, 6, "employeeNoAlreadyExist", "checkEmployeeNo");
                store.Users.Add(new User { Id = id, Name = info["name"]?.ToString(), UserInfo = (JsonObject)info.DeepClone() });
            }
            return Ok(ctx);
        });

        app.MapPut($"{acc}/UserInfo/Delete", async (HttpContext ctx) =>
        {
            var cond = (await Json(ctx.Request))?["UserInfoDelCond"];
            if (cond == null) return Error(ctx, 6, "badJsonContent", "UserInfoDelCond");
            var ids = (cond["EmployeeNoList"] as JsonArray)?.Select(e => e?["employeeNo"]?.ToString()).ToHashSet();
            lock (store.Lock) store.RemoveUsers(u => ids == null || ids.Contains(u.Id));
            return Ok(ctx);
        });

        app.MapPost($"{acc}/CardInfo/Record", async (HttpContext ctx) =>
        {
            var info = (await Json(ctx.Request))?["CardInfo"];
            var id = info?["employeeNo"]?.ToString();
            var cardNo = info?["cardNo"]?.ToString();
            if (string.IsNullOrEmpty(cardNo)) return Error(ctx, 6, "badParameters", "cardNo");
            lock (store.Lock)
            {
                if (id == null || store.FindUser(id) == null) return Error(ctx, 6, "employeeNoNotExist", "employeeNo");
                if (store.Cards.Any(c => c.CardNo == cardNo)) return Error(ctx, 6, "cardNoAlreadyExist", "cardNo");
                store.Cards.Add(new Card { RecNo = store.NextRecNo++, CardNo = cardNo, UserId = id, CardType = info!["cardType"]?.ToString() });
            }
            return Ok(ctx);
        });

        app.MapPut($"{acc}/CardInfo/Delete", async (HttpContext ctx) =>
        {
            var cond = (await Json(ctx.Request))?["CardInfoDelCond"];
            if (cond == null) return Error(ctx, 6, "badJsonContent", "CardInfoDelCond");
            var ids = (cond["EmployeeNoList"] as JsonArray)?.Select(e => e?["employeeNo"]?.ToString()).Where(s => !string.IsNullOrEmpty(s)).ToHashSet() ?? new();
            var nos = (cond["CardNoList"] as JsonArray)?.Select(e => e?["cardNo"]?.ToString()).Where(s => !string.IsNullOrEmpty(s)).ToHashSet() ?? new();
            lock (store.Lock) store.Cards.RemoveAll(c => ids.Contains(c.UserId) || nos.Contains(c.CardNo));
            return Ok(ctx);
        });

        app.MapGet(fd, (HttpContext ctx) =>
        {
            lock (store.Lock)
            {
                if (store.FaceLibs.Count == 0) return Error(ctx, 3, "searchDatabaseElementError", "FDLib");
                return Ok(ctx, new { FDLib = store.FaceLibs.Select(l => new { l.FDID, faceLibType = l.FaceLibType, name = l.Name, customInfo = l.CustomInfo }) });
            }
        });

        app.MapPost(fd, async (HttpContext ctx) =>
        {
            var body = await Json(ctx.Request);
            var type = body?["faceLibType"]?.ToString();
            if (type is not ("blackFD" or "staticFD" or "infraredFD")) return Error(ctx, 6, "badParameters", "faceLibType");
            lock (store.Lock)
            {
                var lib = new FaceLib
                {
                    FDID = (store.FaceLibs.Count(l => l.FaceLibType == type) + 1).ToString(),
                    FaceLibType = type,
                    Name = body!["name"]?.ToString(),
                    CustomInfo = body["customInfo"]?.ToString()
                };
                store.FaceLibs.Add(lib);
                return Ok(ctx, new { lib.FDID });
            }
        });

        app.MapPost($"{fd}/FaceDataRecord", async (HttpContext ctx) =>
        {
            string? record = null;
            byte[]? image = null;
            if (!MediaTypeHeaderValue.TryParse(ctx.Request.ContentType, out var mediaType) || mediaType.Boundary.Length == 0)
                return Error(ctx, 6, "badParameters", "FaceDataRecord");
            var reader = new MultipartReader(HeaderUtilities.RemoveQuotes(mediaType.Boundary).Value!, ctx.Request.Body);
            while (await reader.ReadNextSectionAsync() is { } section)
            {
                var name = Regex.Match(section.ContentDisposition ?? "", "name=\"([^\"]*)\"").Groups[1].Value;
                using var ms = new MemoryStream();
                await section.Body.CopyToAsync(ms);
                if (name == "FaceDataRecord") record = Encoding.UTF8.GetString(ms.ToArray());
                else if (name == "FaceImage") image = ms.ToArray();
            }
            JsonNode? json = null;
            try { json = record == null ? null : JsonNode.Parse(record); } catch (System.Text.Json.JsonException) { }
            var type = json?["faceLibType"]?.ToString();
            var fdid = json?["FDID"]?.ToString();
            var fpid = json?["FPID"]?.ToString();
            if (string.IsNullOrEmpty(fpid)) return Error(ctx, 6, "badParameters", "FPID");
            if (image == null || !Terminal.IsPicture(image)) return Error(ctx, 6, "badParameters", "PicFeaturePoints");
            lock (store.Lock)
            {
                if (!store.FaceLibs.Any(l => l.FaceLibType == type && l.FDID == fdid)) return Error(ctx, 6, "badParameters", "FDID");
                if (store.Faces.Any(f => f.FaceLibType == type && f.FDID == fdid && f.UserId == fpid)) return Error(ctx, 6, "deviceUserAlreadyExistFace", "FPID");
                store.Faces.Add(new Face { UserId = fpid, Name = json!["name"]?.ToString() ?? store.FindUser(fpid)?.Name, FaceLibType = type, FDID = fdid, Photo = image });
            }
            return Ok(ctx, new { FPID = fpid });
        });

        app.MapPost($"{fd}/FDSearch", async (HttpContext ctx) =>
        {
            var body = await Json(ctx.Request);
            if (body == null) return Error(ctx, 6, "badJsonContent", "FDSearch");
            var type = body["faceLibType"]?.ToString();
            var fdid = body["FDID"]?.ToString();
            var fpid = body["FPID"]?.ToString();
            var position = (int?)body["searchResultPosition"] ?? 0;
            var max = (int?)body["maxResults"] ?? 30;
            lock (store.Lock)
            {
                var all = store.Faces.Where(f => f.FaceLibType == type && f.FDID == fdid).ToList();
                if (all.Any(f => f.UserId == fpid)) all = all.Where(f => f.UserId == fpid).ToList();
                var page = all.Skip(position).Take(max).Select(f => new
                {
                    FPID = f.UserId,
                    name = f.Name,
                    faceURL = $"http://{ctx.Request.Host.Host}/LOCALS/pic/{f.FaceLibType}/{f.FDID}/{Uri.EscapeDataString(f.UserId)}.jpg"
                }).ToList();
                return Ok(ctx, new
                {
                    responseStatusStrg = Status(all.Count, position, page.Count),
                    numOfMatches = page.Count,
                    totalMatches = all.Count,
                    MatchList = page
                });
            }
        });

        app.MapGet("/LOCALS/pic/{type}/{fdid}/{file}", (HttpContext ctx, string type, string fdid, string file) =>
        {
            var fpid = Uri.UnescapeDataString(Path.GetFileNameWithoutExtension(file));
            lock (store.Lock)
            {
                var face = store.Faces.FirstOrDefault(f => f.FaceLibType == type && f.FDID == fdid && f.UserId == fpid);
                return face == null ? Results.NotFound() : Results.Bytes(face.Photo, face.Photo[0] == 0xFF ? "image/jpeg" : face.Photo[0] == 'B' ? "image/bmp" : "image/png");
            }
        });

        app.MapPut($"{fd}/FDSearch/Delete", async (HttpContext ctx) =>
        {
            var body = await Json(ctx.Request);
            var type = ctx.Request.Query["faceLibType"].ToString();
            var fdid = ctx.Request.Query["FDID"].ToString();
            var fpids = (body?["FPID"] as JsonArray)?.Select(e => e?["value"]?.ToString()).ToHashSet();
            if (fpids == null) return Error(ctx, 6, "badJsonContent", "FPID");
            lock (store.Lock)
            {
                if (!store.FaceLibs.Any(l => l.FaceLibType == type && l.FDID == fdid)) return Error(ctx, 6, "badParameters", "FDID");
                store.Faces.RemoveAll(f => f.FaceLibType == type && f.FDID == fdid && fpids.Contains(f.UserId));
            }
            return Ok(ctx);
        });

        app.MapPost($"{acc}/AcsEvent", async (HttpContext ctx) =>
        {
            var cond = (await Json(ctx.Request))?["AcsEventCond"];
            if (cond == null) return Error(ctx, 6, "badJsonContent", "AcsEventCond");
            var from = DateTime.TryParse(cond["startTime"]?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var s) ? s : DateTime.MinValue;
            var to = DateTime.TryParse(cond["endTime"]?.ToString(), CultureInfo.InvariantCulture, DateTimeStyles.None, out var e) ? e : DateTime.MaxValue;
            var major = (int?)cond["major"] ?? 0;
            var minor = (int?)cond["minor"] ?? 0;
            var position = (int?)cond["searchResultPosition"] ?? 0;
            var max = (int?)cond["maxResults"] ?? 20;
            lock (store.Lock)
            {
                var all = store.AccessRecords.Where(r => r.Time >= from && r.Time <= to && (major == 0 || r.Major == major) && (minor == 0 || r.Minor == minor)).ToList();
                var page = all.Skip(position).Take(max).Select(r => new
                {
                    major = r.Major,
                    minor = r.Minor,
                    time = r.Time.ToString("yyyy-MM-ddTHH:mm:ss"),
                    cardNo = r.CardNo,
                    employeeNoString = r.UserId,
                    name = r.Name
                }).ToList();
                return Results.Json(new
                {
                    AcsEvent = new
                    {
                        searchID = cond["searchId"]?.ToString(),
                        totalMatches = all.Count,
                        responseStatusStrg = Status(all.Count, position, page.Count),
                        numOfMatches = page.Count,
                        InfoList = page
                    }
                }, Terminal.AsWritten);
            }
        });

        foreach (var setting in new[] { "AcsCfg", "CardReaderCfg/1", "AntiSneakCfg", "CardReaderAntiSneakCfg/1", "ClearAntiSneak" })
            app.MapPut($"{acc}/{setting}", async (HttpContext ctx) =>
            {
                var body = await Json(ctx.Request) as JsonObject;
                if (body == null || body.Count != 1 || body.First().Value is not JsonObject inner) return Error(ctx, 6, "badJsonContent", setting);
                lock (store.Lock) Terminal.Flatten(inner, setting, store.Config);
                return Ok(ctx);
            });

        app.MapPut($"{acc}/remoteCheck", async (HttpContext ctx) =>
        {
            var check = (await Json(ctx.Request))?["CheckResult"];
            if (check?["serialNo"] == null || check["checkResult"] == null) return Error(ctx, 6, "badParameters", "CheckResult");
            lock (store.Lock) store.RemoteChecks.Add(check.DeepClone());
            return Ok(ctx);
        });

        app.MapPut("/ISAPI/System/time", async (HttpContext ctx) =>
        {
            var root = await Xml(ctx.Request);
            var local = root == null ? null : Leaf(root, "localTime");
            if (local == null || !DateTime.TryParseExact(local, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _))
                return XmlError(ctx);
            lock (store.Lock)
            {
                store.Time = local;
                store.Config["System/time.timeMode"] = Leaf(root!, "timeMode") ?? "";
                store.Config["System/time.timeZone"] = Leaf(root!, "timeZone") ?? "";
            }
            return XmlOk(ctx);
        });

        app.MapPut($"{acc}/RemoteControl/door/{{door}}", async (HttpContext ctx) =>
        {
            var root = await Xml(ctx.Request);
            var cmd = root == null ? null : Leaf(root, "cmd");
            if (cmd is not ("open" or "close")) return XmlError(ctx);
            lock (store.Lock) store.Door = cmd == "open" ? "open" : "closed";
            return XmlOk(ctx);
        });

        app.MapPut($"{acc}/Door/param/{{door}}", async (HttpContext ctx, string door) =>
        {
            var root = await Xml(ctx.Request);
            var duration = root == null ? null : Leaf(root, "openDuration");
            if (!int.TryParse(duration, out _)) return XmlError(ctx);
            lock (store.Lock) store.Config[$"Door/param/{door}.openDuration"] = duration!;
            return XmlOk(ctx);
        });

        app.MapPut("/ISAPI/Event/notification/httpHosts", async (HttpContext ctx) =>
        {
            var root = await Xml(ctx.Request);
            var hosts = root?.Descendants().Where(e => e.Name.LocalName == "HttpHostNotification").ToList();
            if (hosts == null || hosts.Count == 0 || hosts.Any(h => Leaf(h, "url") == null)) return XmlError(ctx);
            lock (store.Lock)
                foreach (var h in hosts)
                    foreach (var leaf in h.Descendants().Where(e => !e.HasElements))
                        store.Config[$"httpHosts[{Leaf(h, "id")}].{leaf.Name.LocalName}"] = leaf.Value;
            return XmlOk(ctx);
        });
    }
}
