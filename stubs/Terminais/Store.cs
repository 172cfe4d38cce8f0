// Device stand-in: the memory of a facial terminal (users, cards, faces, face libraries, settings,
// door state, clock, access records, remoteCheck answers received). Dahua.cs and Hikvision.cs answer
// every call from this one store; GET /_store shows it. One process is one terminal.
using System.Text.Json.Nodes;

namespace Terminais;

public class Store
{
    public readonly object Lock = new();

    public string User { get; }
    public string Password { get; }

    public Store(string user, string password)
    {
        User = user;
        Password = password;
    }

    public List<User> Users { get; } = new();
    public List<Card> Cards { get; } = new();
    public List<Face> Faces { get; } = new();
    public List<FaceLib> FaceLibs { get; } = new();
    /// <summary>Every setting written to the terminal, one flat key each (Dahua keys as sent, Hikvision as endpoint.field).</summary>
    public SortedDictionary<string, string> Config { get; } = new();
    public string Door { get; set; } = "closed";
    public string? Time { get; set; }
    public List<JsonNode?> RemoteChecks { get; } = new();
    public List<AccessRecord> AccessRecords { get; } = new();

    /// <summary>Dahua AccessUser find sessions: token → users seen at startFind.</summary>
    public Dictionary<int, List<User>> FindSessions { get; } = new();
    public int NextToken { get; set; } = 1;
    public int NextRecNo { get; set; } = 1;

    public User? FindUser(string id) => Users.FirstOrDefault(u => u.Id == id);

    /// <summary>Removes the users that match, with their cards and faces: a card or face belongs to its user.</summary>
    public void RemoveUsers(Func<User, bool> match)
    {
        var ids = Users.Where(match).Select(u => u.Id).ToHashSet();
        Users.RemoveAll(u => ids.Contains(u.Id));
        Cards.RemoveAll(c => ids.Contains(c.UserId));
        Faces.RemoveAll(f => ids.Contains(f.UserId));
    }

    public object Snapshot() => new
    {
        users = Users,
        cards = Cards,
        faces = Faces,
        faceLibs = FaceLibs,
        config = Config,
        door = Door,
        time = Time,
        remoteChecks = RemoteChecks,
        accessRecords = AccessRecords
    };
}

public class User
{
    public string Id { get; set; } = "";
    public string? Name { get; set; }
    /// <summary>The Hikvision UserInfo object as recorded; null for a user made by a Dahua card insert.</summary>
    public JsonObject? UserInfo { get; set; }
}

public class Card
{
    public int RecNo { get; set; }
    public string CardNo { get; set; } = "";
    public string UserId { get; set; } = "";
    public string? CardName { get; set; }
    public string? CardStatus { get; set; }
    public string? CardType { get; set; }
    public List<string> Doors { get; set; } = new();
    public List<string> TimeSections { get; set; } = new();
}

public class Face
{
    public string UserId { get; set; } = "";
    public string? Name { get; set; }
    /// <summary>Hikvision face library of the face; null for a Dahua face.</summary>
    public string? FaceLibType { get; set; }
    public string? FDID { get; set; }
    public byte[] Photo { get; set; } = Array.Empty<byte>();
}

public class FaceLib
{
    public string FDID { get; set; } = "";
    public string FaceLibType { get; set; } = "";
    public string? Name { get; set; }
    public string? CustomInfo { get; set; }
}

/// <summary>A passage the terminal logged (added through POST /_store/accessRecords).</summary>
public class AccessRecord
{
    public string? UserId { get; set; }
    public string? CardNo { get; set; }
    public string? Name { get; set; }
    public DateTime Time { get; set; }
    public int Major { get; set; } = 5;
    public int Minor { get; set; } = 75;
}
