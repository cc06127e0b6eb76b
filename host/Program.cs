// The start: reads the settings, starts the game at its first scene, then runs the player's
// commands from standard input, one a line (see Host.Run). Prints only what `show` prints,
// errors and the exceptions caught in game code.
using System;
using System.Text;
using UnityEngine;

static class Program
{
    const string Usage =
        "usage: host [--server <url>] [--resources <url>] [--user <name>] [--verbose]\n" +
        "  --server     the game server (loopback), default http://127.0.0.1:8080\n" +
        "  --resources  the resource server (loopback), default: the same as --server\n" +
        "  --user       who the platform sign-in signs in, default demo\n" +
        "  --verbose    the game's Debug.Log output on stderr\n" +
        "commands on stdin: click <path> | type <path> <text> | press <path> [seconds] | drop <path> <onto-path>\n" +
        "  | key <KeyCode> | wait <seconds> | show [path] | quit      (# starts a comment)";

    static int Main(string[] args)
    {
        string server = null, resources = null, user = "demo";
        for (int i = 0; i < args.Length; i++)
        {
            string a = args[i];
            // Next advances the shared loop index i past the value it returns, so that value is
            // never read as a flag; a flag given last, such as a lone --server, throws, and the
            // catch below exits with code 2.
            string Next() { if (i + 1 >= args.Length) throw new ArgumentException(a + " needs a value"); return args[++i]; }
            try
            {
                switch (a)
                {
                    case "--server": server = Next(); break;
                    case "--resources": resources = Next(); break;
                    case "--user": user = Next(); break;
                    case "--verbose": Engine.Verbose = true; break;
                    // Help prints the usage and exits with code 0 before anything starts;
                    // arguments after it are not read.
                    case "-h": case "--help": Console.WriteLine(Usage); return 0;
                    default: throw new ArgumentException("unknown argument " + a);
                }
            }
            catch (ArgumentException e)
            {
                Console.Error.WriteLine(e.Message);
                Console.Error.WriteLine(Usage);
                return 2;
            }
        }
        server = server ?? "http://127.0.0.1:8080";
        // Resources falls back to the server only after the loop, so --resources given alone
        // leaves the server at its default.
        resources = resources ?? server;
        // Both URLs are checked before Host.Start, so a non-loopback address ends the program with
        // code 2 and no game runs.
        foreach (var url in new[] { server, resources })
            if (!IsLoopback(url))
            {
                Console.Error.WriteLine("not a loopback http URL: " + url);
                return 2;
            }

        // UTF8Encoding(false) writes no byte order mark, and non-ASCII object names, such as the
        // leaderboard tabs, survive a round trip through show and a typed path.
        Console.OutputEncoding = new UTF8Encoding(false);
        Console.InputEncoding = new UTF8Encoding(false);

        Console.Write(Host.Start(server, resources, user));
        string line;
        // QuitRequested is checked before each read, so after quit, or a quit from the game, no
        // further line is consumed.
        while (!Host.QuitRequested && (line = Console.ReadLine()) != null)
        {
            Console.Write(Host.Run(line));
            // Flushing after each command lets a piped reader see a command's output before it
            // sends the next line.
            Console.Out.Flush();
        }
        Engine.Quit();
        return 0;
    }

    static bool IsLoopback(string url)
    {
        Uri u;
        if (!Uri.TryCreate(url, UriKind.Absolute, out u) || (u.Scheme != "http" && u.Scheme != "https")) return false;
        if (u.IsLoopback) return true;
        System.Net.IPAddress ip;
        // Otherwise the host is parsed as an IP address, with an IPv6 literal's brackets trimmed,
        // and passes only if IPAddress.IsLoopback accepts it.
        return System.Net.IPAddress.TryParse(u.Host.Trim('[', ']'), out ip) && System.Net.IPAddress.IsLoopback(ip);
    }
}
