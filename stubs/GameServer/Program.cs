// Stands in for the game's server: answers the game's `action` requests, which reach it through http_proxy, on 127.0.0.1.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Threading.Tasks;

static class Program
{
    // Player stats as posted by putdatauser (cash and dollars summed over the posts), and each player's cloud save, by facebook_id.
    class State
    {
        public Dictionary<string, Dictionary<string, string>> players { get; set; } = new();
        public Dictionary<string, Dictionary<string, string>> saves { get; set; } = new();
    }

    // The stats form that putdatauser posts (GameManager.pushDataUser).
    static readonly string[] Fields = { "facebook_id", "user_name", "level", "star", "cash", "tree", "resettime", "seed", "dollar", "country" };
    static readonly JsonSerializerOptions Json = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };
    static State state = new();
    static string stateFile;

    static void Main(string[] args)
    {
        int port = args.Length > 0 ? int.Parse(args[0]) : 8089;
        stateFile = args.Length > 1 ? args[1] : null;
        if (stateFile != null && File.Exists(stateFile)) state = JsonSerializer.Deserialize<State>(File.ReadAllText(stateFile));
        var listener = new TcpListener(IPAddress.Loopback, port);
        listener.Start();
        Console.WriteLine($"game server stand-in on 127.0.0.1:{port}");
        while (true)
        {
            var client = listener.AcceptTcpClient();
            Task.Run(() => Serve(client));
        }
    }

    static void Serve(TcpClient client)
    {
        using (client)
        using (var stream = client.GetStream())
        {
            try
            {
                var head = ReadHead(stream);
                var lines = head.Split("\r\n");
                var requestLine = lines[0].Split(' ');
                string method = requestLine[0], target = requestLine[1];
                int length = lines.Select(l => l.Split(':', 2)).Where(h => h.Length == 2 && h[0].Trim().Equals("Content-Length", StringComparison.OrdinalIgnoreCase)).Select(h => int.Parse(h[1].Trim())).FirstOrDefault();
                var body = new byte[length];
                for (int read = 0, n; read < length && (n = stream.Read(body, read, length - read)) > 0;) read += n;
                var q = ParseForm(target.Contains('?') ? target.Substring(target.IndexOf('?') + 1) : "");
                foreach (var p in ParseForm(Encoding.UTF8.GetString(body))) q[p.Key] = p.Value;
                q.TryGetValue("action", out var action);
                q.TryGetValue("facebook_id", out var id);
                string answer;
                lock (state) answer = Answer(action, id, q);
                Console.WriteLine($"{method} action={action} facebook_id={id} -> {(answer == null ? "404" : answer.Length + " chars")}");
                var bytes = answer == null ? Encoding.UTF8.GetBytes("unknown action") : Encoding.UTF8.GetPreamble().Concat(Encoding.UTF8.GetBytes(answer)).ToArray();
                var header = $"HTTP/1.1 {(answer == null ? "404 Not Found" : "200 OK")}\r\nContent-Type: {(answer == null ? "text/plain" : "application/json")}; charset=utf-8\r\nContent-Length: {bytes.Length}\r\nConnection: close\r\n\r\n";
                stream.Write(Encoding.ASCII.GetBytes(header));
                stream.Write(bytes);
            }
            catch (Exception e) { Console.WriteLine("bad request: " + e.Message); }
        }
    }

    static string ReadHead(Stream stream)
    {
        var head = new List<byte>();
        int b;
        while ((b = stream.ReadByte()) >= 0)
        {
            head.Add((byte)b);
            int n = head.Count;
            if (n >= 4 && head[n - 4] == '\r' && head[n - 3] == '\n' && head[n - 2] == '\r' && head[n - 1] == '\n') break;
        }
        return Encoding.ASCII.GetString(head.ToArray());
    }

    static Dictionary<string, string> ParseForm(string s) =>
        s.Split('&', StringSplitOptions.RemoveEmptyEntries).Select(kv => kv.Split('=', 2))
         .GroupBy(kv => Unescape(kv[0])).ToDictionary(g => g.Key, g => Unescape(g.Last().Length > 1 ? g.Last()[1] : ""));

    static string Unescape(string s) => Uri.UnescapeDataString(s.Replace('+', ' '));

    static string Answer(string action, string id, Dictionary<string, string> q)
    {
        switch (action)
        {
            case "putdatauser":
                // Each post carries one event's cash and dollars: they add to the player's totals; the other fields are the latest.
                var old = state.players.GetValueOrDefault(id);
                state.players[id] = Fields.Where(q.ContainsKey).ToDictionary(k => k, k => q[k]);
                foreach (var k in new[] { "cash", "dollar" })
                    if (old != null) state.players[id][k] = (Sum(old, k) + Sum(state.players[id], k)).ToString(CultureInfo.InvariantCulture);
                Save();
                return "{\"status\":\"ok\"}";
            case "top":
                return Ranking(state.players.Values.OrderByDescending(p => Number(p, "level")).ThenByDescending(p => Number(p, "star")));
            case "topdolar":
                return Ranking(state.players.Values.Where(p => Number(p, "dollar") > 0).OrderByDescending(p => Number(p, "dollar")));
            case "savedata":
                state.saves[id] = new Dictionary<string, string> { ["data"] = q.GetValueOrDefault("data", ""), ["dataconfig"] = q.GetValueOrDefault("dataconfig", "") };
                Save();
                return "{\"status\":\"ok\"}";
            case "loaddata":
                var save = state.saves.GetValueOrDefault(id ?? "");
                return JsonSerializer.Serialize(new Dictionary<string, string> { ["facebook_id"] = id, ["data"] = save?["data"] ?? "", ["dataconfig"] = save?["dataconfig"] ?? "" }, Json);
            default:
                return null;
        }
    }

    static double Number(Dictionary<string, string> p, string key) =>
        double.TryParse(p.GetValueOrDefault(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

    // Totals are summed in decimal, so cents add up exactly ($0.99 three times is $2.97).
    static decimal Sum(Dictionary<string, string> p, string key) =>
        decimal.TryParse(p.GetValueOrDefault(key), NumberStyles.Float, CultureInfo.InvariantCulture, out var v) ? v : 0;

    // Best first, at most 100 players, every field as the string that putdatauser stored.
    static string Ranking(IEnumerable<Dictionary<string, string>> players) =>
        JsonSerializer.Serialize(players.Take(100).Select(p => Fields.ToDictionary(k => k, k => p.GetValueOrDefault(k, ""))), Json);

    static void Save()
    {
        if (stateFile != null) File.WriteAllText(stateFile, JsonSerializer.Serialize(state, Json));
    }
}
