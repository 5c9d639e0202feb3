// Stand-in for the game's server (not the real server): a console program on a loopback port that
// answers the form posts of test.php (a case file) and clues/sendclue.php (players' clues and
// votes, kept in memory).
// Usage: dotnet run --project stubs/Server -- --port 8080 [--case FILE]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Threading;

public class GameServer
{
    class Clue
    {
        public int id;
        public string text, country;
        public readonly Dictionary<string, int> votes = new Dictionary<string, int>();
    }

    readonly string caseJson;
    readonly List<string> countries;
    readonly List<Clue> clues = new List<Clue>();
    readonly HttpListener listener = new HttpListener();
    int newUsers;

    public GameServer(string caseJson)
    {
        this.caseJson = caseJson;
        countries = JsonDocument.Parse(caseJson).RootElement.GetProperty("scenarios").EnumerateArray()
            .Select(s => s.GetProperty("scenario").GetProperty("country").GetString()).Distinct().ToList();
    }

    public static string DefaultCase => File.ReadAllText(Path.Combine(AppContext.BaseDirectory, "case.json"));

    /// <summary>Listens on 127.0.0.1 (a free port for 0) and gives the port.</summary>
    public int Start(int port)
    {
        if (port == 0)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
        }
        listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
        listener.Start();
        new Thread(Serve) { IsBackground = true }.Start();
        return port;
    }

    void Serve()
    {
        while (listener.IsListening)
        {
            HttpListenerContext context;
            try
            {
                context = listener.GetContext();
            }
            catch (Exception)
            {
                return;
            }
            string body;
            using (var reader = new StreamReader(context.Request.InputStream))
                body = reader.ReadToEnd();
            var form = body.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(p => p.Split('=', 2))
                .ToDictionary(p => WebUtility.UrlDecode(p[0]), p => p.Length > 1 ? WebUtility.UrlDecode(p[1]) : string.Empty);
            string answer;
            lock (clues)
                answer = Answer(context.Request.Url.AbsolutePath, form);
            var bytes = Encoding.UTF8.GetBytes(answer ?? "{}");
            context.Response.StatusCode = answer == null ? 404 : 200;
            context.Response.ContentType = "application/json; charset=utf-8";
            context.Response.OutputStream.Write(bytes, 0, bytes.Length);
            context.Response.Close();
        }
    }

    string Answer(string path, Dictionary<string, string> form)
    {
        if (path.EndsWith("/test.php") && form.ContainsKey("start_mision"))
            return caseJson;
        if (!path.EndsWith("/clues/sendclue.php"))
            return null;
        if (form.ContainsKey("getCountries"))
            return Json(new { countries = countries.Select((name, i) => new { id = i + 1, name }) });
        if (form.TryGetValue("clue", out var text))
        {
            int.TryParse(form.GetValueOrDefault("country"), out var country);
            if (text.Trim() == string.Empty || country < 1 || country > countries.Count)
                return Json(new { correct = false });
            clues.Add(new Clue { id = clues.Count + 1, text = text, country = countries[country - 1] });
            return Json(new { correct = true });
        }
        var user = form.GetValueOrDefault("user", "none");
        if (form.ContainsKey("getClue"))
        {
            var clue = clues.FirstOrDefault(c => !c.votes.ContainsKey(user));
            return clue == null
                ? Json(new { least_one = false })
                : Json(new { least_one = true, clue = clue.text, country = clue.country, id = clue.id });
        }
        if (form.ContainsKey("voteClue"))
        {
            bool hasName = user != "none";
            if (!hasName)
                user = "agent-" + ++newUsers;
            int.TryParse(form.GetValueOrDefault("id"), out var id);
            int.TryParse(form.GetValueOrDefault("vote"), out var vote);
            var voted = clues.FirstOrDefault(c => c.id == id);
            if (voted != null)
                voted.votes[user] = vote;
            return Json(new { has_name = hasName, user });
        }
        return null;
    }

    static string Json(object value) => JsonSerializer.Serialize(value);

    public static void Main(string[] args)
    {
        int port = 8080;
        string casePath = null;
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            if (args[i] == "--port")
                port = int.Parse(args[i + 1]);
            else if (args[i] == "--case")
                casePath = args[i + 1];
        }
        var server = new GameServer(casePath == null ? DefaultCase : File.ReadAllText(casePath));
        port = server.Start(port);
        Console.WriteLine("Game server stand-in on http://127.0.0.1:" + port + "/ (Ctrl+C ends it)");
        Thread.Sleep(Timeout.Infinite);
    }
}
