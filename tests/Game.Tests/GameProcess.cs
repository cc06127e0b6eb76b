using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using Xunit;

/// <summary>
/// The game started as host/ starts it, against the game-server stand-in on a free loopback port.
/// The host, the game and the engine load afresh into their own context, so each test is a new
/// launch with none of the statics an earlier test left behind.
/// </summary>
sealed class GameProcess : AssemblyLoadContext, IDisposable
{
    static readonly string[] Fresh = { "host", "Game", "UnityEngine", "LitJson" };
    readonly GameServer server = new GameServer(0);
    readonly Type host;

    public GameProcess(string user = "demo") : base(isCollectible: true)
    {
        server.Start();
        host = LoadFromAssemblyName(new AssemblyName("host")).GetType("Host");
        Check(Call(host, "Start", server.Url, server.Url, user));
    }

    /// <summary>A game signed in and logged in to the main hall, as the README's session goes.</summary>
    public static GameProcess InHall(string user = "demo")
    {
        var game = new GameProcess(user);
        game.Run("wait 8", "click UI Root/Main/ServerSelection/Announcement/ButtonYes", "click UI Root/Main/ServerSelection/ButtonLogin");
        return game;
    }

    protected override Assembly Load(AssemblyName name)
    {
        return Fresh.Contains(name.Name) ? LoadFromAssemblyPath(Path.Combine(AppContext.BaseDirectory, name.Name + ".dll")) : null;
    }

    /// <summary>Runs host commands, one a line; returns what they printed; fails on an error or exception.</summary>
    public string Run(params string[] lines)
    {
        return string.Concat(lines.Select(line => Check((string)Call(host, "Run", line))));
    }

    /// <summary>Like Run, but the output may hold errors (for the game's refusals).</summary>
    public string Try(string line) => (string)Call(host, "Run", line);

    /// <summary>A static field or property of a game type, followed by a dotted path ("PlayerData", "roleInfo.name").</summary>
    public object Get(string type, string path)
    {
        var t = Type(type);
        object value = null;
        foreach (var name in path.Split('.'))
        {
            var flags = BindingFlags.Public | BindingFlags.NonPublic | (value == null ? BindingFlags.Static : BindingFlags.Instance);
            var f = t.GetField(name, flags);
            var p = f == null ? t.GetProperty(name, flags) : null;
            value = f != null ? f.GetValue(value) : p.GetValue(value);
            t = value?.GetType();
        }
        return value;
    }

    /// <summary>The text of the label at path, shown or not.</summary>
    public string Label(string path)
    {
        dynamic go = Call(Type("UnityEngine.Engine"), "FindStrict", path);
        return go.GetComponent("UILabel").text;
    }

    /// <summary>Seeds the engine's Random in the game's own context (seed 7 wins the matches the tests play).</summary>
    public void Seed(int seed) => Type("UnityEngine.Random").GetMethod("InitState").Invoke(null, new object[] { seed });

    /// <summary>Starts the match on the screen and plays on until the fightResult reply (isAC) has come.</summary>
    public void PlayToResult()
    {
        Run("click UI Root/Main/FightStart/startFight");
        for (int t = 0; t < 600 && !(bool)Get("PlayerData", "isAC"); t += 5)
            Run("wait 5");
    }

    /// <summary>Starts the match on the screen and plays it to its win screen, then back to Main.</summary>
    public void PlayTheMatch()
    {
        Run("wait 3");
        PlayToResult();
        Run("wait 5");
        Assert.Contains("FightResult", Run("show UI Root/Main"));
        Run("click UI Root/Main/FightResult/dynamic/go_btn", "wait 3");
        Assert.Equal("Main", Get("UnityEngine.Application", "loadedLevelName"));
    }

    /// <summary>How many of the item tid the role holds.</summary>
    public int ItemNum(int tid)
    {
        foreach (dynamic item in (System.Collections.IEnumerable)Get("PlayerData", "roleInfo.items"))
            if (item.tid == tid) return item.num;
        return 0;
    }

    /// <summary>Sets a field of PlayerData.roleInfo.</summary>
    public void SetRole(string field, object value)
    {
        object role = Get("PlayerData", "roleInfo");
        role.GetType().GetField(field).SetValue(role, value);
    }

    public void Set(string type, string field, object value) => Type(type).GetField(field).SetValue(null, value);

    Type Type(string name) => Assemblies.Select(a => a.GetType(name)).First(t => t != null);

    static object Call(Type type, string method, params object[] args) => type.GetMethod(method).Invoke(null, args);

    static string Check(object output)
    {
        var text = (string)output;
        Assert.DoesNotContain("exception:", text);
        Assert.DoesNotContain("error:", text);
        return text;
    }

    public void Dispose()
    {
        server.Stop();
        Unload();
    }
}
