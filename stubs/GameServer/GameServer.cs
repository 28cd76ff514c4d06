// Stand-in for the game's server: the real backend cannot be had here. A small ASP.NET minimal-API
// program on loopback that keeps users, sessions, players and trial performances in memory and
// answers the routes src/NetworkingManager.cs calls, with the JSON shapes that src/ServerModels.cs
// sends and reads (Unity's JsonUtility: public fields by name). The session is the
// "session_token" cookie that /api/login sets and the client sends back as a Cookie header.
using System.Security.Cryptography;
using System.Text.Json.Serialization;

namespace WELVAZA.Stubs;

public static class GameServer
{
    public const string DefaultUrl = "http://127.0.0.1:5080";
    const string Cookie = "session_token";

    /// <summary>Everything one server instance holds. Lock on it before touching it.</summary>
    public sealed class Store
    {
        public List<User> Users { get; } = new();
        public Dictionary<string, string> Sessions { get; } = new(); // token -> GameUserId
        public List<Player> Players { get; } = new();
        public List<TrialPerformance> TrialPerformances { get; } = new();
        public List<ClientVersion> Versions { get; } = new();
        int _lastId;
        public int NextId() => ++_lastId;
    }

    public sealed record User(string GameUserId, string Email, string Password);

    /// <summary>LoginInfo and SignUpInfo.</summary>
    public sealed record Credentials(string? Email, string? Password);

    /// <summary>ServerModels.PlayerDetail; GameData and AdaptationData are JSON held as strings.</summary>
    public sealed class Player
    {
        public string GameData { get; set; } = "";
        public string AdaptationData { get; set; } = "";
        public bool Archived { get; set; }
        public int Pk { get; set; } = -1;
        public string GameUser { get; set; } = "";
        public string Id { get; set; } = "";
        public string PlayerName { get; set; } = "";
        [JsonIgnore] public string Owner { get; set; } = ""; // GameUserId of the creating user
    }

    /// <summary>ServerModels.TrialPerformanceServerData, plus the server's own key and user.</summary>
    public sealed class TrialPerformance
    {
        public int Pk { get; set; }
        [JsonIgnore] public string UserId { get; set; } = "";
        public int PlayerPk { get; set; } = -1;
        public string PlayerId { get; set; } = "";
        public string PlayerName { get; set; } = "";
        public string Trial { get; set; } = "";
        public string Content { get; set; } = "";
        public string CorrectAnswer { get; set; } = "";
        public bool Correct { get; set; }
        public string Answers { get; set; } = "";
        public float TrialDuration { get; set; }
        public string TrialStartTime { get; set; } = "";
        public string TrialEndTime { get; set; } = "";
    }

    /// <summary>ServerModels.GameClientVersion (all strings, snake_case names as the client reads them).</summary>
    public sealed record ClientVersion(
        [property: JsonPropertyName("pk")] string Pk,
        [property: JsonPropertyName("id")] string Id,
        [property: JsonPropertyName("released_at")] string ReleasedAt,
        [property: JsonPropertyName("release_notes")] string ReleaseNotes,
        [property: JsonPropertyName("platform")] string Platform,
        [property: JsonPropertyName("behaviour")] string Behaviour);

    /// <summary>
    /// Builds a server bound to <paramref name="url"/> with its own empty store. The version the
    /// server reports comes from the settings GAMESERVER_VERSION (unset: no version at all, so the
    /// client sees nothing newer), GAMESERVER_BEHAVIOUR ("", "SILENT" or "BLOCK"),
    /// GAMESERVER_RELEASE_NOTES and GAMESERVER_PLATFORMS (default "WINDOWS,MAC,ANDROID,IOS"),
    /// read from <paramref name="settings"/>, then the command line, then environment variables.
    /// </summary>
    public static WebApplication Build(string url, IDictionary<string, string?>? settings = null, string[]? args = null)
    {
        var builder = WebApplication.CreateBuilder(args ?? Array.Empty<string>());
        if (settings != null) builder.Configuration.AddInMemoryCollection(settings);
        builder.WebHost.UseUrls(url);
        builder.Logging.AddFilter("Microsoft.AspNetCore", LogLevel.Warning);

        var store = new Store();
        var cfg = builder.Configuration;
        string version = cfg["GAMESERVER_VERSION"] ?? "";
        if (version != "")
        {
            string released = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            foreach (var platform in (cfg["GAMESERVER_PLATFORMS"] ?? "WINDOWS,MAC,ANDROID,IOS")
                         .Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                store.Versions.Add(new ClientVersion((store.Versions.Count + 1).ToString(), version, released,
                    cfg["GAMESERVER_RELEASE_NOTES"] ?? "", platform, cfg["GAMESERVER_BEHAVIOUR"] ?? ""));
        }
        builder.Services.AddSingleton(store);

        var app = builder.Build();
        MapRoutes(app, store);
        return app;
    }

    /// <summary>The store of a server made by Build, for tests to read.</summary>
    public static Store StoreOf(WebApplication app) => app.Services.GetRequiredService<Store>();

    public static void Main(string[] args)
    {
        var cfg = new ConfigurationBuilder().AddEnvironmentVariables("ASPNETCORE_").AddCommandLine(args).Build();
        Build(cfg["urls"] ?? DefaultUrl, null, args).Run();
    }

    static IResult Error(int status, string message) => Results.Json(new { error = message }, statusCode: status);

    /// <summary>Runs <paramref name="handle"/> under the store's lock for the user whose session
    /// token came in the Cookie header; without a valid session answers 401.</summary>
    static IResult WithUser(Store s, HttpContext context, Func<User, IResult> handle)
    {
        lock (s)
        {
            string? token = context.Request.Cookies[Cookie];
            var user = token != null && s.Sessions.TryGetValue(token, out var id) ? s.Users.FirstOrDefault(u => u.GameUserId == id) : null;
            return user == null ? Error(401, "not logged in") : handle(user);
        }
    }

    static void MapRoutes(WebApplication app, Store s)
    {
        app.MapPost("/api/signup", (Credentials body) =>
        {
            if (string.IsNullOrWhiteSpace(body.Email) || string.IsNullOrEmpty(body.Password))
                return Error(400, "email and password are required");
            lock (s)
            {
                if (s.Users.Any(u => u.Email == body.Email)) return Error(409, "email already registered");
                var user = new User(s.NextId().ToString(), body.Email, body.Password);
                s.Users.Add(user);
                return Results.Json(new { gameUserId = user.GameUserId, username = user.Email }, statusCode: 201);
            }
        });

        // The token goes out as the session_token cookie, which is what the client keeps.
        app.MapPost("/api/login", (Credentials body, HttpContext context) =>
        {
            lock (s)
            {
                var user = s.Users.FirstOrDefault(u => u.Email == body.Email);
                if (user == null || user.Password != body.Password) return Error(401, "wrong email or password");
                string token = Convert.ToHexString(RandomNumberGenerator.GetBytes(20)).ToLowerInvariant();
                s.Sessions[token] = user.GameUserId;
                context.Response.Cookies.Append(Cookie, token, new CookieOptions { HttpOnly = true, Path = "/" });
                return Results.Json(new { gameUserId = user.GameUserId, username = user.Email, token });
            }
        });

        app.MapGet("/api/logout", (HttpContext context) => WithUser(s, context, user =>
        {
            s.Sessions.Remove(context.Request.Cookies[Cookie]!);
            context.Response.Cookies.Delete(Cookie);
            return Results.Json(new { detail = "logged out" });
        }));

        app.MapGet("/api/users/", (HttpContext context) => WithUser(s, context, user =>
            Results.Json(new { data = s.Users.Select(u => new { gameUserId = u.GameUserId, username = u.Email }).ToArray() })));

        // Removes the user, all of their sessions and their players.
        app.MapDelete("/api/user", (HttpContext context) => WithUser(s, context, user =>
        {
            s.Users.Remove(user);
            foreach (var token in s.Sessions.Where(p => p.Value == user.GameUserId).Select(p => p.Key).ToList())
                s.Sessions.Remove(token);
            s.Players.RemoveAll(p => p.Owner == user.GameUserId);
            return Results.Json(new { detail = "user deleted" });
        }));

        app.MapGet("/api/players", (HttpContext context) => WithUser(s, context, user =>
            Results.Json(new { data = s.Players.Where(p => p.Owner == user.GameUserId).ToArray() })));

        app.MapPost("/api/players", (Player body, HttpContext context) => WithUser(s, context, user =>
        {
            if (string.IsNullOrEmpty(body.Id)) return Error(400, "player id is required");
            if (s.Players.Any(p => p.Id == body.Id)) return Error(409, "player id already exists");
            body.Pk = s.NextId();
            body.Owner = user.GameUserId;
            if (string.IsNullOrEmpty(body.GameUser)) body.GameUser = user.GameUserId;
            s.Players.Add(body);
            return Results.Json(body, statusCode: 201);
        }));

        // The client addresses one player by its Id (a GUID string), not by pk.
        app.MapGet("/api/players/{id}", (string id, HttpContext context) => WithUser(s, context, user =>
        {
            var player = s.Players.FirstOrDefault(p => p.Id == id && p.Owner == user.GameUserId);
            return player == null ? Error(404, "no such player") : Results.Json(player);
        }));

        app.MapPut("/api/players/{id}", (string id, Player body, HttpContext context) => WithUser(s, context, user =>
        {
            var player = s.Players.FirstOrDefault(p => p.Id == id && p.Owner == user.GameUserId);
            if (player == null) return Error(404, "no such player");
            player.GameData = body.GameData;
            player.AdaptationData = body.AdaptationData;
            player.Archived = body.Archived;
            player.PlayerName = body.PlayerName;
            if (!string.IsNullOrEmpty(body.GameUser)) player.GameUser = body.GameUser;
            return Results.Json(player);
        }));

        app.MapPost("/api/trialperformances", (TrialPerformance body, HttpContext context) => WithUser(s, context, user =>
        {
            body.Pk = s.NextId();
            body.UserId = user.GameUserId;
            s.TrialPerformances.Add(body);
            return Results.Json(body, statusCode: 201);
        }));

        app.MapGet("/api/version", () => { lock (s) return Results.Json(new { data = s.Versions.ToArray() }); });
    }
}
