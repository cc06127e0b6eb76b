// Stand-in for the game server and its resource server: replies from plain data files under data/, no game rules.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using LitJson;

/// <summary>
/// The game-server stand-in. It re-implements no game rules: each reply comes from a data file,
/// data/cmds/&lt;request&gt;.json (or data/users/&lt;user&gt;/&lt;request&gt;.json for a user with its own
/// data), holding one result entry {"name": "&lt;Reply&gt;", "response": {...}} (or an array of them: the
/// reply, then what is pushed after it). It keeps in memory only
/// what the client sent that a later reply must carry: sign-in tickets, session ids, the role made by
/// createRole and the guide step sent by setGuide.
/// </summary>
public class GameServer
{
    class UserState
    {
        public JsonData Role;   // set by createRole
        public JsonData Guide;  // set by setGuide
        public readonly Dictionary<string, JsonData> Kept = new Dictionary<string, JsonData>(); // set by a reply's "keeps"
    }

    readonly object _lock = new object();
    readonly Dictionary<string, string> _tickets = new Dictionary<string, string>();
    readonly Dictionary<string, string> _sessions = new Dictionary<string, string>();
    readonly Dictionary<string, UserState> _users = new Dictionary<string, UserState>();
    HttpListener _listener;
    Thread _thread;
    int _port;
    int _rid = 20001;

    public GameServer(int port, string dataDir = null)
    {
        _port = port;
        DataDir = Path.GetFullPath(dataDir ?? FindDataDir());
    }

    /// <summary>The data folder: cmds/, users/ and updates/.</summary>
    public string DataDir { get; }
    /// <summary>The base address, without a trailing slash, e.g. http://127.0.0.1:5555.</summary>
    public string Url => "http://127.0.0.1:" + _port;

    /// <summary>stubs/GameServer/data under the folder holding Game.sln, found from the binary's folder up.</summary>
    public static string FindDataDir()
    {
        for (var dir = new DirectoryInfo(AppContext.BaseDirectory); dir != null; dir = dir.Parent)
        {
            string data = Path.Combine(dir.FullName, "stubs", "GameServer", "data");
            if (File.Exists(Path.Combine(dir.FullName, "Game.sln")) || Directory.Exists(data))
                return data;
        }
        throw new DirectoryNotFoundException("stubs/GameServer/data not found above " + AppContext.BaseDirectory);
    }

    public void Start()
    {
        for (int attempt = 0; ; attempt++)
        {
            int port = _port;
            if (port == 0)
            {
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
            }
            var listener = new HttpListener();
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            try
            {
                listener.Start();
            }
            catch (HttpListenerException) when (_port == 0 && attempt < 5)
            {
                continue; // the free port was taken meanwhile: pick another
            }
            _listener = listener;
            _port = port;
            break;
        }
        _thread = new Thread(Loop) { IsBackground = true, Name = "GameServer" };
        _thread.Start();
    }

    public void Stop()
    {
        var listener = _listener;
        _listener = null;
        if (listener != null)
        {
            try { listener.Stop(); listener.Close(); } catch (Exception) { }
        }
        _thread?.Join(2000);
    }

    void Loop()
    {
        var listener = _listener;
        while (listener != null && listener.IsListening)
        {
            HttpListenerContext ctx;
            try { ctx = listener.GetContext(); }
            catch (Exception) { break; }
            try { Serve(ctx); }
            catch (Exception e)
            {
                Console.Error.WriteLine("GameServer: " + ctx.Request.Url + ": " + e);
                try { ctx.Response.StatusCode = 500; } catch (Exception) { }
            }
            finally
            {
                try { ctx.Response.Close(); } catch (Exception) { }
            }
        }
    }

    void Serve(HttpListenerContext ctx)
    {
        var req = ctx.Request;
        string path = req.Url.AbsolutePath;
        if (req.HttpMethod == "POST" && (path == "/cmds/" || path == "/cmds"))
        {
            Stream body = req.InputStream;
            if ((req.Headers["Content-Encoding"] ?? "").Contains("gzip"))
                body = new GZipStream(body, CompressionMode.Decompress);
            string text;
            using (var reader = new StreamReader(body, Encoding.UTF8)) text = reader.ReadToEnd();
            string reply;
            lock (_lock) reply = Commands(text, SessionOf(req.Headers["Cookie"])).ToJson();
            byte[] bytes = Encoding.UTF8.GetBytes(reply);
            ctx.Response.ContentType = "application/json;charset=UTF-8";
            if ((req.Headers["Accept-Encoding"] ?? "").Contains("gzip"))
            {
                var ms = new MemoryStream();
                using (var gz = new GZipStream(ms, CompressionLevel.Fastest, true)) gz.Write(bytes, 0, bytes.Length);
                bytes = ms.ToArray();
                ctx.Response.AddHeader("Content-Encoding", "gzip");
            }
            Write(ctx, bytes);
        }
        else if (req.HttpMethod == "GET" && path.StartsWith("/updates/"))
        {
            string rel = Uri.UnescapeDataString(path.Substring("/updates/".Length));
            string root = Path.Combine(DataDir, "updates");
            string file = Path.GetFullPath(Path.Combine(root, rel));
            if (!file.StartsWith(root + Path.DirectorySeparatorChar) || !File.Exists(file))
            {
                ctx.Response.StatusCode = 404;
                return;
            }
            ctx.Response.ContentType = file.EndsWith(".txt") ? "text/plain;charset=UTF-8" : "application/octet-stream";
            Write(ctx, File.ReadAllBytes(file));
        }
        else
        {
            ctx.Response.StatusCode = 404;
        }
    }

    static void Write(HttpListenerContext ctx, byte[] bytes)
    {
        ctx.Response.ContentLength64 = bytes.Length;
        ctx.Response.OutputStream.Write(bytes, 0, bytes.Length);
    }

    static string SessionOf(string cookie)
    {
        foreach (string part in (cookie ?? "").Split(';'))
        {
            string p = part.Trim();
            if (p.StartsWith("JSESSIONID=")) return p.Substring("JSESSIONID=".Length);
        }
        return null;
    }

    /// <summary>Answers one POST /cmds/ body: a JSON array of requests, one result entry each.</summary>
    JsonData Commands(string text, string sessionId)
    {
        JsonData requests;
        try { requests = JsonMapper.ToObject(text); }
        catch (Exception) { requests = null; }
        if (requests == null || !requests.IsArray)
            return Error("HAS_ERROR_MESSAGE", "The request is not a JSON array.");

        string user = null;
        if (sessionId != null) _sessions.TryGetValue(sessionId, out user);
        var result = new JsonData();
        result.SetJsonType(JsonType.Array);
        for (int i = 0; i < requests.Count; i++)
        {
            JsonData r = requests[i];
            string name = r.IsObject && r.ContainsKey("name") ? (string)r["name"] : null;
            var pushes = new List<JsonData>();
            JsonData entry;
            string code = Command(name, r, ref user, pushes, out entry);
            if (code != null) return Error(code, code == "HAS_ERROR_MESSAGE" ? "The stand-in server has no data for '" + name + "'." : null);
            result.Add(entry);
            foreach (JsonData push in pushes) result.Add(push);
        }
        var reply = new JsonData();
        reply["code"] = "OK";
        reply["result"] = result;
        return reply;
    }

    /// <summary>
    /// One request: sets entry to its result entry, or returns an error code (then the whole reply
    /// is that error). Extra entries that follow it (pushes, as a game server sends) go to pushes.
    /// </summary>
    string Command(string name, JsonData r, ref string user, List<JsonData> pushes, out JsonData entry)
    {
        entry = null;
        if (string.IsNullOrEmpty(name)) return Missing("(no name)");
        if (name == "platformLogin")
        {
            string userId = Str(r, "userId");
            string version = Str(r, "version");
            if (version != null && !Directory.Exists(Path.Combine(DataDir, "updates", version)))
            {
                // A client version the resource server does not have: the client shows its update dialog.
                entry = Entry("PlatformLogin", Json("{\"isLoginSucc\":false,\"updateUrl\":\"" + Url + "/updates/update.apk\"}"));
                return null;
            }
            if (string.IsNullOrEmpty(userId))
            {
                entry = Entry("PlatformLogin", Json("{\"isLoginSucc\":false}"));
                return null;
            }
            entry = Load(name, userId);
            if (entry == null) return Missing(name);
            string ticket = Guid.NewGuid().ToString("N");
            _tickets[ticket] = userId;
            entry["response"]["ticket"] = ticket;
            return null;
        }
        if (name == "login")
        {
            string ticket = Str(r, "ticket");
            if (ticket == null || !_tickets.TryGetValue(ticket, out string signedIn)) return "INVALID_USER";
            user = signedIn;
            entry = Load(name, user);
            if (entry == null) return Missing(name);
            string sid = Guid.NewGuid().ToString("N");
            _sessions[sid] = user;
            entry["response"]["seesionId"] = sid;
            return null;
        }
        if (user == null) return "USER_MUST_LOGIN";
        UserState state = State(user);
        switch (name)
        {
            case "role":
                if (state.Role != null)
                {
                    entry = Entry("RoleInfo", Copy(state.Role));
                    return null;
                }
                entry = Load(name, user);
                if (entry == null) return Missing(name);
                if (IsNewAccount(user))
                {
                    // A new account gets the starting team without a rid, and the names the role
                    // creation pages offer.
                    JsonData names = Load("createRole", user);
                    if (names != null) pushes.Add(names);
                }
                return null;
            case "getGuide":
                entry = Load(name, user);
                if (entry == null) return Missing(name);
                if (state.Guide != null) entry["response"] = Copy(state.Guide);
                return null;
            case "setGuide":
                entry = Load(name, user);
                if (entry == null) return Missing(name);
                JsonData guide = state.Guide ?? Load("getGuide", user)?["response"] ?? new JsonData();
                foreach (string key in r.Keys)
                    if (key != "name") guide[key] = r[key];
                state.Guide = guide;
                return null;
            case "createRole":
                if (state.Role != null || !IsNewAccount(user)) return "ROLE_OUT_OF_NUMBERS";
                // The server's own refusal of a blank name (the client sends what was typed, or its suggestion).
                if (string.IsNullOrWhiteSpace(Str(r, "teamName"))) return "NAME_MUST_NOT_NULL";
                entry = Load(name, user);
                JsonData role = Load("role", user)?["response"];
                if (entry == null || role == null) return Missing(name);
                state.Role = MakeRole(role, r);
                // The new role is pushed with the acknowledgement, so the hall shows it at once.
                pushes.Add(Entry("RoleInfo", Copy(state.Role)));
                return null;
            default:
                // A reply kept for one item or piece comes before the command's own:
                // <request>.<value>.json, tried with the request's tid, id and code, then its other
                // values in order (<request>.<field>.<value>.json first, for a value that another field
                // may hold too). A file that holds {"code": "<error code>"} answers with that error.
                if (state.Kept.TryGetValue(name, out JsonData kept))
                    entry = Copy(kept);
                foreach (string key in ItemKeys(r))
                    entry = entry ?? Load(name + "." + key + "." + Str(r, key), user, r) ?? Load(name + "." + Str(r, key), user, r);
                entry = entry ?? Load(name, user, r);
                // A file that holds an array: its first entry is the reply, the others are pushed after it.
                for (int k = 1; entry != null && entry.IsArray && k < entry.Count; k++) pushes.Add(entry[k]);
                if (entry != null && entry.IsArray) entry = entry[0];
                if (entry != null && entry.ContainsKey("code")) return (string)entry["code"];
                if (entry != null && entry.ContainsKey("keeps"))
                {
                    // What this reply changed: the later replies to those requests, for this user.
                    foreach (string key in entry["keeps"].Keys) state.Kept[key] = entry["keeps"][key];
                    ((System.Collections.IDictionary)entry).Remove("keeps");
                }
                return entry == null ? Missing(name) : null;
        }
    }

    /// <summary>The starting team made into the user's role with what createRole sent.</summary>
    JsonData MakeRole(JsonData role, JsonData r)
    {
        string rid = null;
        JsonData players = role.ContainsKey("players") ? role["players"] : null;
        JsonData hero = null;
        for (int i = 0; players != null && i < players.Count; i++)
        {
            if (players[i].ContainsKey("isSelf") && players[i]["isSelf"].IsBoolean && (bool)players[i]["isSelf"])
                hero = players[i];
        }
        if (hero != null && hero.ContainsKey("id")) rid = (string)hero["id"];
        role["rid"] = rid ?? (_rid++).ToString();
        role["name"] = Str(r, "playerName") ?? Str(r, "teamName");
        foreach (string key in new[] { "head", "hair", "skin", "color", "teamName", "shirtLogo" })
            role[key] = Str(r, key);
        if (r.ContainsKey("teamLogo") && r["teamLogo"].IsInt) role["teamLogo"] = (int)r["teamLogo"];
        if (hero != null)
        {
            hero["name"] = role["name"];
            foreach (string key in new[] { "head", "hair", "skin", "color" })
                hero[key] = Str(r, key);
        }
        return role;
    }

    UserState State(string user)
    {
        if (!_users.TryGetValue(user, out UserState s)) _users[user] = s = new UserState();
        return s;
    }

    /// <summary>A user with no data folder of its own (data/users/&lt;user&gt;/) is a new account.</summary>
    bool IsNewAccount(string user) => UserDir(user) == null;

    string UserDir(string user)
    {
        if (string.IsNullOrEmpty(user) || user.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || user.StartsWith(".")) return null;
        string dir = Path.Combine(DataDir, "users", user);
        return Directory.Exists(dir) ? dir : null;
    }

    /// <summary>The request's values that may name a reply of its own: tid, id and code first, then the others.</summary>
    static IEnumerable<string> ItemKeys(JsonData r)
    {
        var keys = new List<string> { "tid", "id", "code" };
        keys.AddRange(r.Keys);
        var seen = new HashSet<string> { "name" };
        foreach (string key in keys)
            if (seen.Add(key) && r.ContainsKey(key) && r[key] != null && !r[key].IsArray && !r[key].IsObject)
                yield return key;
    }

    /// <summary>
    /// The data file of a request (the user's own first), with {self} and {localNowMs} filled in, and
    /// each "{field}" with that value of the request r; null if none.
    /// </summary>
    JsonData Load(string name, string user, JsonData r = null)
    {
        if (name.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0 || name.StartsWith(".")) return null;
        string dir = UserDir(user);
        string file = dir != null ? Path.Combine(dir, name + ".json") : null;
        if (file == null || !File.Exists(file)) file = Path.Combine(DataDir, "cmds", name + ".json");
        if (!File.Exists(file)) return null;
        string text = File.ReadAllText(file, Encoding.UTF8)
            .Replace("{self}", Url)
            .Replace("\"{localNowMs}\"", (DateTimeOffset.UtcNow + DateTimeOffset.Now.Offset - TimeSpan.FromHours(8)).ToUnixTimeMilliseconds().ToString());
        foreach (string key in r != null ? r.Keys : new string[0])
            if (key != "name" && r[key] != null) text = text.Replace("\"{" + key + "}\"", r[key].ToJson());
        return JsonMapper.ToObject(text);
    }

    string Missing(string name)
    {
        Console.Error.WriteLine("GameServer: no data for request '" + name + "' (" + Path.Combine(DataDir, "cmds", name + ".json") + ")");
        return "HAS_ERROR_MESSAGE";
    }

    static JsonData Error(string code, string message)
    {
        var reply = new JsonData();
        reply["code"] = code;
        reply["message"] = message;
        var empty = new JsonData();
        empty.SetJsonType(JsonType.Array);
        reply["result"] = empty;
        return reply;
    }

    static JsonData Entry(string name, JsonData response)
    {
        var e = new JsonData();
        e["name"] = name;
        e["response"] = response;
        return e;
    }

    static string Str(JsonData r, string key)
    {
        if (r == null || !r.IsObject || !r.ContainsKey(key) || r[key] == null) return null;
        return r[key].IsString ? (string)r[key] : r[key].ToString();
    }

    static JsonData Json(string text) => JsonMapper.ToObject(text);
    static JsonData Copy(JsonData d) => JsonMapper.ToObject(d.ToJson());
}
