// Stand-in for the game's leaderboard server: the HTTP protocol AltalixLeaderBoardServices speaks, on 127.0.0.1, scores in memory.
//
// Every request is GET <path>?!&;<Base64(UTF-8 "request=...&package_game_name=...&user_id=...&...")>. The raw query (after the
// first '?') is decoded as sent - no form decoding, '+' stays '+' - then split on '&' and each pair on its first '=' (a piece
// that does not start with a known key belongs to the value before it, so a name may hold '&'). Path and package_game_name are
// not checked. Replies are 200, text/plain, UTF-8:
//   getrange                      -1~^0~^N~^id!&name!&score!&params@$...   rows from (0-based) up to before to, N = rows sent
//   get, update, updatescore,     RANK~^SCORE~^1~^id!&name!&params         RANK 1-based by score (big integer) descending,
//   updatename, updateparams                                               equal scores in order of arrival
//   get of an unknown id          0~^0~^0~^id!&!&{"fbID":-1,"vip":0}       rank 0: the client sends update (a new user)
//   anything else                 0~^0~^0~^!&!&{"fbID":-1,"vip":0}         parses on every client path, changes nothing
// update sets name, score and params; updatescore keeps the higher score; updatename and updateparams set name and params
// (params verbatim). Each of them creates an unknown id first.
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Numerics;
using System.Text;
using System.Threading;

public sealed class LeaderboardServer : IDisposable
{
    public const string DefaultParams = "{\"fbID\":-1,\"vip\":0}";
    const string TOP = "~^", REC = "@$", FLD = "!&";
    static readonly string[] keys = { "request", "package_game_name", "user_id", "user_score", "type", "user_name", "user_params", "from", "to" };

    sealed class Entry
    {
        public string id, name = "", score = "0", userParams = DefaultParams;
        public BigInteger value;
        public long arrival;
    }

    readonly Dictionary<string, Entry> table = new Dictionary<string, Entry>();
    long arrivals;
    TcpListener listener;

    /// <summary>Called with each decoded request and its reply (the program prints them).</summary>
    public Action<string> Log;

    public int Port { get; private set; }

    /// <summary>Listens on 127.0.0.1:port; port 0 takes a free one (read it from Port).</summary>
    public void Start(int port)
    {
        if (listener != null) throw new InvalidOperationException("LeaderboardServer is already started");
        var l = new TcpListener(IPAddress.Loopback, port);
        l.Start();
        listener = l;
        Port = ((IPEndPoint)l.LocalEndpoint).Port;
        new Thread(() => AcceptLoop(l)) { IsBackground = true, Name = "LeaderboardServer" }.Start();
    }

    public void Stop()
    {
        var l = listener;
        listener = null;
        l?.Stop();
    }

    public void Dispose()
    {
        Stop();
    }

    /// <summary>Sets a player directly (tests).</summary>
    public void Put(string userId, string name, string score, string userParams = DefaultParams)
    {
        lock (table)
        {
            Entry e = Upsert(userId);
            e.name = name ?? "";
            SetScore(e, score, false);
            e.userParams = userParams ?? DefaultParams;
        }
    }

    /// <summary>A player's row and 1-based rank, or null for an unknown id (tests).</summary>
    public (string name, string score, string userParams, int rank)? Find(string userId)
    {
        lock (table)
        {
            Entry e;
            if (userId == null || !table.TryGetValue(userId, out e)) return null;
            return (e.name, e.score, e.userParams, Sorted().IndexOf(e) + 1);
        }
    }

    /// <summary>The reply body for a raw query (everything after the first '?').</summary>
    public string Handle(string query)
    {
        if (query.IndexOf('%') >= 0) query = Uri.UnescapeDataString(query);
        Dictionary<string, string> p = Decode(query);
        string request, id;
        p.TryGetValue("request", out request);
        p.TryGetValue("user_id", out id);
        if (id == null && request != "getrange") request = null;
        string reply;
        lock (table)
        {
            Entry e;
            switch (request)
            {
                case "getrange":
                    reply = GetRange(Int(p, "from"), Int(p, "to"));
                    break;
                case "get":
                    reply = table.ContainsKey(id) ? Record(table[id]) : NotFound(id);
                    break;
                case "update":
                    e = Upsert(id);
                    e.name = Value(p, "user_name", "");
                    SetScore(e, Value(p, "user_score", "0"), false);
                    e.userParams = Value(p, "user_params", DefaultParams);
                    reply = Record(e);
                    break;
                case "updatescore":
                    e = Upsert(id);
                    SetScore(e, Value(p, "user_score", "0"), true);
                    reply = Record(e);
                    break;
                case "updatename":
                    e = Upsert(id);
                    e.name = Value(p, "user_name", "");
                    reply = Record(e);
                    break;
                case "updateparams":
                    e = Upsert(id);
                    e.userParams = Value(p, "user_params", DefaultParams);
                    reply = Record(e);
                    break;
                default:
                    reply = NotFound("");
                    break;
            }
        }
        Log?.Invoke((p.Count == 0 ? query : string.Join("&", Pairs(p))) + " -> " + reply);
        return reply;
    }

    static IEnumerable<string> Pairs(Dictionary<string, string> p)
    {
        foreach (var kv in p) yield return kv.Key + "=" + kv.Value;
    }

    static Dictionary<string, string> Decode(string query)
    {
        var p = new Dictionary<string, string>();
        if (!query.StartsWith("!&;", StringComparison.Ordinal)) return p;
        string text;
        try { text = Encoding.UTF8.GetString(Convert.FromBase64String(query.Substring(3))); }
        catch (FormatException) { return p; }
        string key = null;
        foreach (string piece in text.Split('&'))
        {
            int eq = piece.IndexOf('=');
            if (eq > 0 && Array.IndexOf(keys, piece.Substring(0, eq)) >= 0)
            {
                key = piece.Substring(0, eq);
                p[key] = piece.Substring(eq + 1);
            }
            else if (key != null)
            {
                p[key] += "&" + piece;
            }
        }
        return p;
    }

    static string Value(Dictionary<string, string> p, string key, string fallback)
    {
        string v;
        return p.TryGetValue(key, out v) ? v : fallback;
    }

    static int Int(Dictionary<string, string> p, string key)
    {
        int v;
        return int.TryParse(Value(p, key, null), out v) ? v : 0;
    }

    Entry Upsert(string id)
    {
        Entry e;
        if (!table.TryGetValue(id, out e))
        {
            e = new Entry { id = id, arrival = arrivals++ };
            table[id] = e;
        }
        return e;
    }

    static void SetScore(Entry e, string score, bool keepMax)
    {
        BigInteger v;
        if (!BigInteger.TryParse(score, out v)) v = BigInteger.Zero;
        if (keepMax && v <= e.value) return;
        e.score = score;
        e.value = v;
    }

    List<Entry> Sorted()
    {
        var list = new List<Entry>(table.Values);
        list.Sort((a, b) => a.value != b.value ? b.value.CompareTo(a.value) : a.arrival.CompareTo(b.arrival));
        return list;
    }

    string Record(Entry e)
    {
        int rank = Sorted().IndexOf(e) + 1;
        return rank + TOP + e.score + TOP + "1" + TOP + e.id + FLD + e.name + FLD + e.userParams;
    }

    static string NotFound(string id)
    {
        return "0" + TOP + "0" + TOP + "0" + TOP + id + FLD + FLD + DefaultParams;
    }

    string GetRange(int from, int to)
    {
        List<Entry> list = Sorted();
        var rows = new List<string>();
        for (int i = Math.Max(from, 0); i < Math.Min(to, list.Count); i++)
        {
            Entry e = list[i];
            rows.Add(e.id + FLD + e.name + FLD + e.score + FLD + e.userParams);
        }
        return "-1" + TOP + "0" + TOP + rows.Count + TOP + string.Join(REC, rows);
    }

    void AcceptLoop(TcpListener l)
    {
        while (true)
        {
            TcpClient client;
            try { client = l.AcceptTcpClient(); }
            catch (SocketException) { return; }
            catch (ObjectDisposedException) { return; }
            catch (InvalidOperationException) { return; }
            ThreadPool.QueueUserWorkItem(_ => Serve(client));
        }
    }

    // One request per connection: the request line gives the target, the headers are read and dropped, the reply closes.
    void Serve(TcpClient client)
    {
        using (client)
        {
            try
            {
                NetworkStream stream = client.GetStream();
                stream.ReadTimeout = 10000;
                var reader = new StreamReader(stream, Encoding.UTF8);
                string line = reader.ReadLine();
                if (string.IsNullOrEmpty(line)) return;
                for (string h = reader.ReadLine(); !string.IsNullOrEmpty(h); h = reader.ReadLine()) { }
                string[] parts = line.Split(' ');
                string target = parts.Length > 1 ? parts[1] : "";
                int q = target.IndexOf('?');
                byte[] body = Encoding.UTF8.GetBytes(Handle(q < 0 ? "" : target.Substring(q + 1)));
                byte[] head = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Type: text/plain; charset=utf-8\r\nContent-Length: "
                    + body.Length + "\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                stream.Write(body, 0, body.Length);
                stream.Flush();
            }
            catch (IOException) { }
            catch (SocketException) { }
        }
    }
}
