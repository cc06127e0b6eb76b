// The start's reusable part: settings, the frame loop and the player's input commands.
// Program.cs feeds it standard input; tests call it the same way, in-process.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;
using UnityEngine;

public static class Host
{
    /// <summary>Game time of one frame.</summary>
    public const float Step = 1f / 30f;
    /// <summary>Settle: game time without network or level load before the game counts as settled.</summary>
    public const float QuietTime = 0.5f;
    /// <summary>Settle: at most this much game time, and this much real time.</summary>
    public const float MaxSettleGameTime = 60f;
    public static readonly TimeSpan MaxSettleRealTime = TimeSpan.FromSeconds(30);
    /// <summary>Real time given to the network between frames while it is busy.</summary>
    const int BusySleepMs = 5;

    /// <summary>The first scene, as Unity's build settings would name it.</summary>
    public const string FirstScene = "Login";

    /// <summary>Set by the quit command (or Application.Quit).</summary>
    public static bool QuitRequested { get { return quit || Engine.QuitRequested; } }

    /// <summary>Every exception the engine caught in game code since Start, in order.</summary>
    public static readonly List<Exception> Exceptions = new List<Exception>();

    static bool quit;
    static StringBuilder output = new StringBuilder();

    /// <summary>
    /// Starts the game as the program does: drops whatever an earlier start left in the engine,
    /// puts the settings in place of CommParameter's fixed addresses, loads the first scene and
    /// lets it settle. Returns what it printed (exceptions caught in game code, if any).
    /// </summary>
    public static string Start(string server, string resources, string user)
    {
        Engine.Reset();
        quit = false;
        Exceptions.Clear();
        output.Clear();

        server = (server ?? "").TrimEnd('/');
        resources = (resources ?? "").TrimEnd('/');
        // NetWorkFunc posts to ServerIP + "/cmds/"; Tools.quitEsc falls back to ServerMasterIP;
        // LoginView uses ServerIPSELF for the baidu flag; bundles come from ServerResouseIP + "/updates/".
        CommParameter.ServerIP = server;
        CommParameter.ServerMasterIP = server;
        CommParameter.ServerIPSELF = server;
        CommParameter.ServerResouseIP = resources;
        Engine.SignInUser = user;
        // The working folder stands in for the device's storage, outside the checkout: the update
        // dialog saves its download to the relative "sdcard//..." (UpdateVersionDialog.cs:16).
        string device = Path.Combine(Path.GetTempPath(), "game-device");
        Directory.CreateDirectory(Path.Combine(device, "sdcard"));
        Directory.SetCurrentDirectory(device);
        Engine.SceneLoader = Scenes.Build;
        Engine.LoadFirstScene(FirstScene);
        CheckException();
        Settle();
        return Take();
    }

    /// <summary>Runs one input line; returns what it printed (show's tree, errors, exceptions).</summary>
    public static string Run(string commandLine)
    {
        string line = (commandLine ?? "").Trim();
        if (line.Length == 0 || line.StartsWith("#")) return Take();
        int sp = line.IndexOf(' ');
        string cmd = sp < 0 ? line : line.Substring(0, sp);
        string rest = sp < 0 ? "" : line.Substring(sp + 1).Trim();
        try
        {
            switch (cmd)
            {
                case "click": Click(rest); break;
                case "type": TypeText(rest); break;
                case "press": Press(rest); break;
                case "drop": Drop(rest); break;
                case "key": Key(rest); break;
                case "wait": Wait(rest); break;
                case "show": Show(rest); break;
                case "quit": quit = true; break;
                default: Error("unknown command \"" + cmd + "\" (click, type, press, drop, key, wait, show, quit)"); break;
            }
        }
        catch (Exception e)
        {
            // the host's own failure, not the game's
            Error("host: " + e.GetType().Name + ": " + e.Message);
        }
        CheckException();
        return Take();
    }

    /// <summary>
    /// Runs frames until the game settles: while a WWW is in flight or a level load is pending
    /// (sleeping a little between frames so the network can answer), then QuietTime more.
    /// </summary>
    public static void Settle()
    {
        var clock = Stopwatch.StartNew();
        float quiet = 0, total = 0;
        while (quiet < QuietTime && total < MaxSettleGameTime && clock.Elapsed < MaxSettleRealTime && !QuitRequested)
        {
            bool busy = Frame();
            total += Step;
            if (busy) { quiet = 0; Thread.Sleep(BusySleepMs); }
            else quiet += Step;
        }
    }

    /// <summary>Runs frames for the given game time (frames of Step, whatever Time.timeScale is).</summary>
    public static void Frames(float seconds)
    {
        int n = (int)Math.Ceiling(seconds / Step - 1e-4);
        for (int i = 0; i < n && !QuitRequested; i++)
            if (Frame()) Thread.Sleep(BusySleepMs);
    }

    /// <summary>One frame; true when the network or a level load is still busy after it.</summary>
    static bool Frame()
    {
        Engine.Frame(Step);
        CheckException();
        return Engine.Busy;
    }

    // ---- commands ----

    static void Click(string path)
    {
        var go = Target(path, "click");
        if (go == null) return;
        foreach (var col in go.GetComponents<Collider>())
            if (!col.enabled) { Error("click: " + path + ": can't be clicked (its collider is off)"); return; }
        go.SendMessage("OnClick");
        CheckException();
        Settle();
    }

    static void Press(string rest)
    {
        // press <path> [seconds]: the press is held for that game time (a long press), else one frame.
        string path = rest;
        float hold = 0;
        int sp = rest.LastIndexOf(' ');
        if (sp > 0 && float.TryParse(rest.Substring(sp + 1), NumberStyles.Float, CultureInfo.InvariantCulture, out hold))
            path = rest.Substring(0, sp);
        var go = Target(path, "press");
        if (go == null) return;
        go.SendMessage("OnPress", true);
        CheckException();
        if (hold > 0) Frames(hold); else Frame();
        if (go) go.SendMessage("OnPress", false);
        CheckException();
        Settle();
    }

    static void TypeText(string rest)
    {
        // type <path> <text>: the path may hold spaces ("UI Root/..."), so it is the shortest
        // leading part of the line that names an object; or write it in quotes. The text is the
        // rest of the line (quotes around it are dropped: type <path> "" empties the input).
        string path, text;
        if (!SplitPath(rest, out path, out text)) { Error("type: no object at the start of: " + rest); return; }
        var go = Target(path, "type");
        if (go == null) return;
        var inputs = go.GetComponents<UIInput>();
        if (inputs.Length == 0) { Error("type: " + path + ": has no UIInput"); return; }
        inputs[0].value = Unquote(text);
        Settle();
    }

    static void Drop(string rest)
    {
        // drop <path> <onto-path>: both paths may hold spaces; quotes also work.
        string dragged = null, onto = null;
        if (rest.StartsWith("\""))
        {
            string tail;
            if (SplitPath(rest, out dragged, out tail)) onto = Unquote(tail);
        }
        else
        {
            int idx = -1;
            while ((idx = rest.IndexOf(' ', idx + 1)) >= 0)
            {
                string a = rest.Substring(0, idx), b = Unquote(rest.Substring(idx + 1).Trim());
                if (Lookup(a) != null && Lookup(b) != null) { dragged = a; onto = b; break; }
            }
        }
        if (dragged == null || onto == null) { Error("drop: need two objects: drop <path> <onto-path>"); return; }
        var from = Target(dragged, "drop");
        var to = from == null ? null : Target(onto, "drop");
        if (from == null || to == null) return;
        to.SendMessage("OnDrop", from);
        CheckException();
        Settle();
    }

    static void Key(string name)
    {
        KeyCode key;
        if (!Enum.TryParse(name, true, out key) || !Enum.IsDefined(typeof(KeyCode), key))
        {
            Error("key: no KeyCode \"" + name + "\"");
            return;
        }
        Engine.KeyDown(key);
        Settle();
    }

    static void Wait(string arg)
    {
        float seconds;
        if (!float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds) || seconds < 0)
        {
            Error("wait: need seconds, e.g. wait 2.5");
            return;
        }
        Frames(seconds);
    }

    static void Show(string path)
    {
        path = Unquote(path);
        if (path.Length == 0)
        {
            foreach (var r in Engine.Roots()) if (r.activeSelf) Print(r, Label(r), 0);
            return;
        }
        var go = Target(path, "show");
        if (go != null) Print(go, Label(go), 0);
    }

    // ---- the screen ----

    static void Print(GameObject go, string label, int depth)
    {
        var line = new StringBuilder();
        line.Append(' ', depth * 2).Append(label);
        foreach (var l in go.GetComponents<UILabel>()) line.Append("  label=").Append(Quote(l.text));
        foreach (var s in go.GetComponents<UISprite>()) line.Append("  sprite=").Append(Quote(s.spriteName));
        foreach (var i in go.GetComponents<UIInput>()) line.Append("  input=").Append(Quote(i.value));
        line.Append(Handles(go));
        Emit(line.ToString());
        foreach (Transform child in go.transform)
            if (child && child.gameObject.activeSelf) Print(child.gameObject, Label(child.gameObject), depth + 1);
    }

    /// <summary>" [click]", " [press]", " [drop]": the input the object answers (a listener's delegates, or its own handler).</summary>
    static string Handles(GameObject go)
    {
        bool click = false, press = false, drop = false;
        foreach (var mb in go.GetComponents<MonoBehaviour>())
        {
            if (mb is UIEventListener l)
            {
                click |= l.onClick != null; press |= l.onPress != null; drop |= l.onDrop != null;
                continue;
            }
            var t = mb.GetType();
            click |= Has(t, "OnClick"); press |= Has(t, "OnPress"); drop |= Has(t, "OnDrop");
        }
        // as Click refuses it: a collider that is off takes no click
        click &= go.GetComponents<Collider>().All(c => c.enabled);
        return (click ? " [click]" : "") + (press ? " [press]" : "") + (drop ? " [drop]" : "");
    }

    static bool Has(Type t, string method)
    {
        for (; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
            if (t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly).Any(m => m.Name == method)) return true;
        return false;
    }

    /// <summary>An object's name, with "#n" when siblings share it (the path syntax for the n-th one).</summary>
    static string Label(GameObject go)
    {
        var parent = go.transform.parent;
        var same = parent == null
            ? Engine.Roots().Where(r => r.name == go.name).ToList()
            : Children(parent).Where(c => c.name == go.name).ToList();
        return same.Count > 1 ? go.name + "#" + (same.IndexOf(go) + 1) : go.name;
    }

    static string Quote(string s)
    {
        return "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\"", "\\\"").Replace("\r", "").Replace("\n", "\\n") + "\"";
    }

    // ---- paths ----

    /// <summary>The object at path, active; otherwise prints why not and gives null.</summary>
    static GameObject Target(string path, string cmd)
    {
        path = Unquote(path);
        if (path.Length == 0) { Error(cmd + ": need a path"); return null; }
        var go = Lookup(path);
        if (go == null) { Error(cmd + ": no such object: " + path); return null; }
        if (!go.activeInHierarchy) { Error(cmd + ": not active: " + path); return null; }
        return go;
    }

    /// <summary>
    /// "A/B/C" from the scene roots, creating nothing (Engine.FindStrict). A part written "name#n"
    /// picks the n-th of the siblings so named (counting from 1), as show prints them.
    /// </summary>
    public static GameObject Lookup(string path)
    {
        path = Unquote(path ?? "");
        var segs = path.Split('/').Where(s => s.Length > 0).ToArray();
        if (segs.Length == 0) return null;
        if (!segs.Any(s => Indexed(s, out _, out _))) return Engine.FindStrict(path);
        return Walk(Engine.Roots(), segs, 0);
    }

    static GameObject Walk(List<GameObject> level, string[] segs, int i)
    {
        string name; int n;
        bool indexed = Indexed(segs[i], out name, out n);
        if (!indexed) name = segs[i];
        var named = level.Where(g => g && g.name == name).ToList();
        if (indexed) named = n <= named.Count ? new List<GameObject> { named[n - 1] } : new List<GameObject>();
        GameObject inactive = null;
        foreach (var g in named)
        {
            var hit = i + 1 == segs.Length ? g : Walk(Children(g.transform), segs, i + 1);
            if (hit == null) continue;
            if (hit.activeInHierarchy) return hit;
            if (inactive == null) inactive = hit;
        }
        return inactive;
    }

    static bool Indexed(string seg, out string name, out int n)
    {
        name = null; n = 0;
        int h = seg.LastIndexOf('#');
        if (h <= 0 || h == seg.Length - 1) return false;
        if (!int.TryParse(seg.Substring(h + 1), NumberStyles.None, CultureInfo.InvariantCulture, out n) || n < 1) return false;
        name = seg.Substring(0, h);
        return true;
    }

    static List<GameObject> Children(Transform t)
    {
        var list = new List<GameObject>();
        foreach (Transform c in t) if (c) list.Add(c.gameObject);
        return list;
    }

    /// <summary>Splits "path rest" where path is quoted or the shortest leading part naming an object.</summary>
    static bool SplitPath(string s, out string path, out string rest)
    {
        path = null; rest = "";
        if (s.StartsWith("\""))
        {
            int end = s.IndexOf('"', 1);
            if (end < 0) return false;
            path = s.Substring(1, end - 1);
            rest = s.Substring(end + 1).TrimStart();
            return true;
        }
        int idx = -1;
        while (true)
        {
            idx = s.IndexOf(' ', idx + 1);
            string candidate = idx < 0 ? s : s.Substring(0, idx);
            if (Lookup(candidate) != null)
            {
                path = candidate;
                rest = idx < 0 ? "" : s.Substring(idx + 1);
                return true;
            }
            if (idx < 0) return false;
        }
    }

    static string Unquote(string s)
    {
        s = (s ?? "").Trim();
        return s.Length >= 2 && s[0] == '"' && s[s.Length - 1] == '"' ? s.Substring(1, s.Length - 2) : s;
    }

    // ---- output ----

    static void Emit(string line) { output.Append(line).Append('\n'); }

    static void Error(string message) { Emit("error: " + message); }

    /// <summary>Prints the exception the engine caught in game code, once.</summary>
    static void CheckException()
    {
        var e = Engine.LastException;
        if (e == null) return;
        Engine.LastException = null;
        Exceptions.Add(e);
        string at = (e.StackTrace ?? "").Split('\n').Select(l => l.Trim()).FirstOrDefault(l => l.StartsWith("at ")) ?? "";
        Emit("exception: " + e.GetType().Name + ": " + e.Message + (at.Length > 0 ? " (" + at + ")" : ""));
    }

    static string Take()
    {
        string s = output.ToString();
        output.Clear();
        return s;
    }
}
