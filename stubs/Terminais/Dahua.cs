// Device stand-in for a Dahua facial terminal as 006_MilaVan drives it: CGI over HTTP
// (/cgi-bin/<script>.cgi?action=...), replies as text key=value lines with CRLF (AccessUser find as
// JSON), errors as 400 "Error\r\n". Answers from the shared Store:
//  - recordUpdater insert/remove AccessControlCard: the card records (a UserID with no card left is
//    no longer a user); a CardNo held by another UserID is refused, by the same UserID it is updated.
//  - recordFinder find AccessControlCard (condition.UserID / condition.CardNo) and AccessControlCardRec.
//  - FaceInfoManager add (POST JSON, replaces) / remove; AccessFace list / removeAll.
//  - AccessUser startFind / doFind / stopFind / removeMulti / removeAll (a user goes with cards and face).
//  - configManager setConfig (keys kept as sent), accessControl openDoor / closeDoor, global setCurrentTime.
using System.Globalization;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

namespace Terminais;

public static class Dahua
{
    static IResult Ok(string body = "OK\r\n") => Results.Text(body, "text/plain");
    static IResult Error() => Results.Text("Error\r\n", "text/plain", statusCode: 400);

    public static void MapDahua(this WebApplication app, Store store)
    {
        app.Map("/cgi-bin/{cgi}", async (HttpContext ctx, string cgi) =>
        {
            var q = ctx.Request.Query;
            string? Q(string k) => q.TryGetValue(k, out var v) ? v.ToString() : null;
            List<string> List(string k) => Enumerable.Range(0, 100).Select(i => Q($"{k}[{i}]")).TakeWhile(v => v != null).Select(v => v!).ToList();
            var body = ctx.Request.Method == "POST" ? await new StreamReader(ctx.Request.Body).ReadToEndAsync() : null;

            lock (store.Lock)
            {
                switch (cgi, Q("action"))
                {
                    case ("global.cgi", null):
                        return Ok();
                    case ("global.cgi", "setCurrentTime"):
                        if (!DateTime.TryParseExact(Q("time"), "yyyy-M-d HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out var time))
                            return Error();
                        store.Time = time.ToString("yyyy-MM-ddTHH:mm:ss");
                        return Ok();

                    case ("recordUpdater.cgi", "insert") when Q("name") == "AccessControlCard":
                        return InsertCard(store, Q("CardNo"), Q("UserID"), Q("CardName"), Q("CardStatus"), Q("CardType"), List("Doors"), List("TimeSections"));
                    case ("recordUpdater.cgi", "remove") when Q("name") == "AccessControlCard":
                        {
                            var card = store.Cards.FirstOrDefault(c => c.RecNo.ToString() == Q("recno"));
                            if (card == null) return Error();
                            store.Cards.Remove(card);
                            if (!store.Cards.Any(c => c.UserId == card.UserId))
                                store.Users.RemoveAll(u => u.Id == card.UserId);
                            return Ok();
                        }

                    case ("recordFinder.cgi", "find") when Q("name") == "AccessControlCard":
                        {
                            var cards = store.Cards.Where(c => (Q("condition.UserID") is not { } u || c.UserId == u)
                                && (Q("condition.CardNo") is not { } n || string.Equals(c.CardNo, n, StringComparison.OrdinalIgnoreCase))).ToList();
                            var sb = new StringBuilder($"found={cards.Count}\r\n");
                            for (var i = 0; i < cards.Count; i++)
                            {
                                var c = cards[i];
                                sb.Append($"records[{i}].CardName={c.CardName}\r\nrecords[{i}].CardNo={c.CardNo}\r\nrecords[{i}].CardStatus={c.CardStatus}\r\nrecords[{i}].CardType={c.CardType}\r\n");
                                for (var d = 0; d < c.Doors.Count; d++) sb.Append($"records[{i}].Doors[{d}]={c.Doors[d]}\r\n");
                                sb.Append($"records[{i}].RecNo={c.RecNo}\r\n");
                                for (var s = 0; s < c.TimeSections.Count; s++) sb.Append($"records[{i}].TimeSections[{s}]={c.TimeSections[s]}\r\n");
                                sb.Append($"records[{i}].UserID={c.UserId}\r\n");
                            }
                            return Ok(sb.ToString());
                        }
                    case ("recordFinder.cgi", "find") when Q("name") == "AccessControlCardRec":
                        {
                            var from = DateTime.TryParse(Q("StartTime"), CultureInfo.InvariantCulture, out var s) ? s : DateTime.MinValue;
                            var to = DateTime.TryParse(Q("EndTime"), CultureInfo.InvariantCulture, out var e) ? e : DateTime.MaxValue;
                            var recs = store.AccessRecords.Where(r => r.Time >= from && r.Time <= to).ToList();
                            var sb = new StringBuilder($"found={recs.Count}\r\n");
                            for (var i = 0; i < recs.Count; i++)
                                sb.Append($"records[{i}].CardName={recs[i].Name}\r\nrecords[{i}].CardNo={recs[i].CardNo}\r\nrecords[{i}].CreateTime={new DateTimeOffset(recs[i].Time).ToUnixTimeSeconds()}\r\nrecords[{i}].UserID={recs[i].UserId}\r\n");
                            return Ok(sb.ToString());
                        }

                    case ("FaceInfoManager.cgi", "add") when body != null:
                        {
                            JsonNode? json;
                            try { json = JsonNode.Parse(body, documentOptions: new JsonDocumentOptions { CommentHandling = JsonCommentHandling.Skip, AllowTrailingCommas = true }); }
                            catch (JsonException) { return Error(); }
                            var userId = json?["UserID"]?.ToString();
                            var user = userId == null ? null : store.FindUser(userId);
                            var photoB64 = (json?["Info"]?["PhotoData"] as JsonArray)?.FirstOrDefault()?.ToString();
                            byte[] photo;
                            try { photo = Convert.FromBase64String(photoB64 ?? ""); }
                            catch (FormatException) { return Error(); }
                            if (user == null || !Terminal.IsPicture(photo)) return Error();
                            store.Faces.RemoveAll(f => f.UserId == userId && f.FaceLibType == null);
                            store.Faces.Add(new Face { UserId = userId!, Name = json?["Info"]?["UserName"]?.ToString(), Photo = photo });
                            return Ok();
                        }
                    case ("FaceInfoManager.cgi", "remove"):
                        store.Faces.RemoveAll(f => f.UserId == Q("UserID") && f.FaceLibType == null);
                        return Ok();

                    case ("AccessFace.cgi", "list"):
                        {
                            var sb = new StringBuilder();
                            var i = 0;
                            foreach (var id in List("UserIDList"))
                                foreach (var f in store.Faces.Where(f => f.UserId == id && f.FaceLibType == null))
                                {
                                    sb.Append($"FaceDataList[{i}].PhotoData[0]={Convert.ToBase64String(f.Photo)}\r\nFaceDataList[{i}].UserID={id}\r\n");
                                    i++;
                                }
                            return Ok(sb.ToString());
                        }
                    case ("AccessFace.cgi", "removeAll"):
                        store.Faces.RemoveAll(f => f.FaceLibType == null);
                        return Ok();

                    case ("AccessUser.cgi", "startFind"):
                        {
                            var token = store.NextToken++;
                            store.FindSessions[token] = store.Users.ToList();
                            return Results.Json(new { Token = token, Total = store.FindSessions[token].Count, Caps = 10 }, Terminal.AsWritten);
                        }
                    case ("AccessUser.cgi", "doFind"):
                        {
                            if (!int.TryParse(Q("Token"), out var token) || !store.FindSessions.TryGetValue(token, out var found)
                                || !int.TryParse(Q("Offset"), out var offset) || !int.TryParse(Q("Count"), out var count))
                                return Error();
                            var page = found.Skip(offset).Take(Math.Min(count, 10)).Select(u => new { UserID = u.Id, UserName = u.Name }).ToList();
                            return Results.Json(new { Info = page, Num = page.Count }, Terminal.AsWritten);
                        }
                    case ("AccessUser.cgi", "stopFind"):
                        return int.TryParse(Q("Token"), out var t) && store.FindSessions.Remove(t) ? Ok() : Error();
                    case ("AccessUser.cgi", "removeMulti"):
                        {
                            var ids = List("UserIDList");
                            store.RemoveUsers(u => ids.Contains(u.Id));
                            return Ok();
                        }
                    case ("AccessUser.cgi", "removeAll"):
                        store.RemoveUsers(_ => true);
                        return Ok();

                    case ("configManager.cgi", "setConfig"):
                        {
                            var keys = q.Keys.Where(k => k != "action").ToList();
                            if (keys.Count == 0 || keys.Any(k => !ValidSetting(k, q[k].ToString()))) return Error();
                            foreach (var k in keys) store.Config[k] = q[k].ToString();
                            return Ok();
                        }

                    case ("accessControl.cgi", "openDoor"):
                        store.Door = "open";
                        return Ok();
                    case ("accessControl.cgi", "closeDoor"):
                        store.Door = "closed";
                        return Ok();
                }
                return Error();
            }
        });
    }

    static IResult InsertCard(Store store, string? cardNo, string? userId, string? name, string? status, string? type, List<string> doors, List<string> sections)
    {
        if (string.IsNullOrEmpty(cardNo) || string.IsNullOrEmpty(userId)) return Error();
        var card = store.Cards.FirstOrDefault(c => string.Equals(c.CardNo, cardNo, StringComparison.OrdinalIgnoreCase));
        if (card != null && card.UserId != userId) return Error();
        if (card == null)
        {
            card = new Card { RecNo = store.NextRecNo++, CardNo = cardNo, UserId = userId };
            store.Cards.Add(card);
        }
        (card.CardName, card.CardStatus, card.CardType, card.Doors, card.TimeSections) = (name, status, type, doors, sections);
        var user = store.FindUser(userId);
        if (user == null) store.Users.Add(new User { Id = userId, Name = name });
        else user.Name = name;
        return Ok($"RecNo={card.RecNo}\r\n");
    }

    /// <summary>Schedule windows must read "1 08:00:00-17:30:00", holiday times "2024-12-25 00:00:00".</summary>
    static bool ValidSetting(string key, string value)
    {
        if (Regex.IsMatch(key, @"^AccessTimeSchedule\[\d+\]\.TimeSchedule\[[0-6]\]\[\d+\]$"))
            return Regex.IsMatch(value, @"^[01] ([01]\d|2[0-3]):[0-5]\d:[0-5]\d-([01]\d|2[0-3]):[0-5]\d:[0-5]\d$");
        if (Regex.IsMatch(key, @"^SpecialDayGroup\[\d+\]\.Days\[\d+\]\.(StartTime|EndTime)$"))
            return DateTime.TryParseExact(value, "yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture, DateTimeStyles.None, out _);
        return true;
    }
}
