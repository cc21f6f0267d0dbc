// Stand-in for the game's server: an HttpListener on http://localhost:PORT/ that answers the paths the game's
// scripts request, from what it was sent and keeps in memory, and serves the static files under data/.
//
// getStart.php reads kept values, so its error paths are set through setValue.php (NameTable, Value, idPlayer):
//  - idPlayer "server" changes the server's settings: "Version" and "NextVersion" (the app versions allowed,
//    "1.0" at first), "Server" ("false" = under repair), "ReferralAward" (award for a player's id used as a code).
//  - a player's id keeps that player's values: "Ban" ("true" | "time", with "TimeBan"), "status" ("true" = online)
//    with "device_id" (the device it is online on), "CurrentAttack", "Country", and anything else sent.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json;
using System.Threading;

/// <summary>
/// Main starts a GameServer on the port given as the first argument, or 8080, and then sleeps
/// forever while a background thread serves requests one at a time. For each request, the query
/// string and any url-encoded POST body are merged into one field map, with body fields winning on
/// duplicate names. The answer is then built under one lock that guards all kept state. If no route
/// matches, a file under data/common/ or data/AssetBundle/ is sent, or else 404. A missing field or
/// other thrown exception gives status 500. All state is held only in memory, and construction
/// needs data/codes.json to exist and parse.
/// </summary>
class Program
{
    public static void Main(string[] args)
    {
        GameServer server = new GameServer(args.Length > 0 ? int.Parse(args[0]) : 8080);
        server.Start();
        Console.WriteLine("Game server stand-in on http://localhost:" + server.Port + "/");
        Thread.Sleep(Timeout.Infinite);
    }
}

public class GameServer
{
    const string DefaultCountry = "US";

    public int Port { get; private set; }

    // What the server was sent and keeps; mails and complaints are only kept (nothing reads them back).
    public readonly List<Dictionary<string, string>> mails = new List<Dictionary<string, string>>();
    public readonly List<Dictionary<string, string>> complaints = new List<Dictionary<string, string>>();

    readonly string dataPath = Path.Combine(AppContext.BaseDirectory, "data");
    readonly object sync = new object();
    readonly Dictionary<string, string> settings = new Dictionary<string, string>
    {
        ["Version"] = "1.0", ["NextVersion"] = "1.0", ["Server"] = "true", ["ReferralAward"] = "50"
    };
    readonly Dictionary<string, Dictionary<string, string>> players = new Dictionary<string, Dictionary<string, string>>();
    readonly Dictionary<string, int> codes;
    readonly HashSet<string> usedCodes = new HashSet<string>();
    readonly Dictionary<string, string[]> restoreSaves = new Dictionary<string, string[]>();
    readonly Dictionary<string, string> baseSaves = new Dictionary<string, string>();
    readonly Dictionary<string, DateTime> timers = new Dictionary<string, DateTime>();
    readonly Dictionary<string, List<Dictionary<string, object>>> chats = new Dictionary<string, List<Dictionary<string, object>>>();
    readonly Dictionary<string, string> adminMessages = new Dictionary<string, string>();
    int nextId = 1000;

    HttpListener listener;
    Thread thread;

    public GameServer(int port)
    {
        Port = port;
        codes = JsonSerializer.Deserialize<Dictionary<string, int>>(File.ReadAllText(Path.Combine(dataPath, "codes.json")));
    }

    public void Start()
    {
        listener = new HttpListener();
        listener.Prefixes.Add("http://localhost:" + Port + "/");
        listener.Start();
        thread = new Thread(Loop) { IsBackground = true };
        thread.Start();
    }

    public void Stop()
    {
        listener.Close();
        thread.Join();
    }

    void Loop()
    {
        while (true)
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
            try
            {
                Handle(context);
            }
            catch (Exception e)
            {
                Console.WriteLine("Server stand-in: " + context.Request.Url.AbsolutePath + ": " + e.Message);
                context.Response.StatusCode = 500;
            }
            context.Response.Close();
        }
    }

    void Handle(HttpListenerContext context)
    {
        string path = Uri.UnescapeDataString(context.Request.Url.AbsolutePath);
        Dictionary<string, string> fields = Fields(context.Request);
        string text;
        lock (sync)
            text = Answer(path, fields);
        byte[] body = text != null ? Encoding.UTF8.GetBytes(text) : null;
        string file = Path.Combine(dataPath, path.TrimStart('/'));
        if (body == null && (path.StartsWith("/common/") || path.StartsWith("/AssetBundle/")) && File.Exists(file))
            body = File.ReadAllBytes(file);
        if (body == null)
        {
            context.Response.StatusCode = 404;
            return;
        }
        context.Response.ContentLength64 = body.Length;
        context.Response.OutputStream.Write(body, 0, body.Length);
    }

    // The answer for a handled path, or null for a static file or an unknown path.
    string Answer(string path, Dictionary<string, string> fields)
    {
        switch (path)
        {
            case "/Replica/ping.php":
            case "/Replica/checkConnection.php":
                return Json("check", "true");
            case "/Replica/getStart.php":
                {
                    string id = fields["id"];
                    return Json("secret_key", Guid.NewGuid().ToString("N"),
                        "Country", Value(id, "Country", Value(id, "CountryCode", DefaultCountry)),
                        "Ban", Value(id, "Ban", "false"), "TimeBan", Value(id, "TimeBan", ""),
                        "Version", settings["Version"], "NextVersion", settings["NextVersion"],
                        "Server", settings["Server"] == "false" ? "false" : "true",
                        "status", Value(id, "status", "false"), "device_id", Value(id, "device_id", ""),
                        "CurrentAttack", Value(id, "CurrentAttack", "false"));
                }
            case "/Replica/Saves/setDataRestoreSave.php":
                restoreSaves[fields["idPlatform"]] = new string[] { fields["Save"], fields["Time"] };
                return Json("check", "true");
            case "/Replica/Saves/getDataRestoreSave.php":
                {
                    string[] save;
                    return restoreSaves.TryGetValue(fields["idPlatform"], out save) ? Json("check", save[0], "time", save[1]) : Json("check", "false", "time", "");
                }
            case "/Replica/Saves/setBaseNew.php":
                baseSaves[fields["idPlayer"]] = fields["Data"];
                return Json("check", "true");
            case "/Replica/Saves/getBaseNew.php":
                {
                    string data;
                    return baseSaves.TryGetValue(fields["idPlayer"], out data) ? data : "";
                }
            case "/Replica/Value/setValue.php":
                if (fields["idPlayer"] == "server")
                    settings[fields["NameTable"]] = fields["Value"];
                else
                    Player(fields["idPlayer"])[fields["NameTable"]] = fields["Value"];
                return Json("check", "true");
            case "/Replica/ProfilePlayer/setMail.php":
                mails.Add(fields);
                return Json("check", "true");
            case "/Replica/ProfilePlayer/RequestCode/addReferral.php":
                {
                    string code = fields["referralCode"];
                    string award = codes.ContainsKey(code) ? codes[code].ToString() : players.ContainsKey(code) ? settings["ReferralAward"] : null;
                    if (award == null)
                        return Json("check", "false");
                    if (!usedCodes.Add(fields["idPlayer"] + "|" + code))
                        return Json("check", "added");
                    return Json("check", "true", "award", int.Parse(award));
                }
            case "/Replica/Timer/set.php":
                timers[fields["idPlayer"] + "|" + fields["Type"]] = DateTime.UtcNow.AddSeconds(double.Parse(fields["Seconds"], CultureInfo.InvariantCulture));
                return Json("time", SecondsLeft(fields["idPlayer"] + "|" + fields["Type"]));
            case "/Replica/Timer/get.php":
                return Json("time", SecondsLeft(fields["idPlayer"] + "|" + fields["Type"]));
            case "/Server/geoip/index.php":
                return DefaultCountry;
            case "/Server/ProfilePlayer/Registration/getId.php":
                return Json("check", (nextId++).ToString());
            case "/Server/ProfilePlayer/Registration/setCreatePlayer.php":
                {
                    Dictionary<string, string> player = Player(fields["idPlayer"]);
                    foreach (KeyValuePair<string, string> field in fields)
                        player[field.Key] = field.Value;
                    return Json("check", "true");
                }
            case "/Replica/ProfilePlayer/getProfile.php":
                return Json("id", fields["idPlayer"], "name", Value(fields["idPlayer"], "Name", fields["idPlayer"]));
            case "/Replica/Chat/setMessage.php":
                {
                    string id = fields["idPlayer"], table = fields["TableName"];
                    if (id == "11")
                        adminMessages[table] = fields["Message"];
                    else if (id == "10")
                        adminMessages.Remove(table);
                    else
                    {
                        if (!chats.ContainsKey(table))
                            chats[table] = new List<Dictionary<string, object>>();
                        chats[table].Add(new Dictionary<string, object>
                        {
                            ["id_player"] = id, ["name"] = Value(id, "Name", id), ["message"] = fields["Message"], ["time"] = Now()
                        });
                    }
                    return Json("check", "true");
                }
            case "/Replica/Chat/get.php":
                {
                    string table = fields["TableName"];
                    List<Dictionary<string, object>> newest = chats.ContainsKey(table) ? Enumerable.Reverse(chats[table]).ToList() : new List<Dictionary<string, object>>();
                    int current = int.Parse(fields["Current"]), max = int.Parse(fields["Max"]);
                    int from = Math.Max(0, current - max);
                    Dictionary<string, object> answer = new Dictionary<string, object>
                    {
                        ["data"] = newest.Skip(from).Take(Math.Max(0, Math.Min(current, newest.Count) - from)).ToList(),
                        ["time"] = Now(), ["count"] = newest.Count
                    };
                    if (adminMessages.ContainsKey(table))
                        answer["admin"] = new Dictionary<string, string> { ["message"] = adminMessages[table] };
                    return JsonSerializer.Serialize(answer);
                }
            case "/Server/Chat/setComplaint.php":
                complaints.Add(fields);
                return Json("check", "true");
            case "/AssetBundle/checkDownload_v2.php":
                {
                    string folder = Path.Combine(dataPath, "AssetBundle", "Android");
                    Dictionary<string, int> versions = new Dictionary<string, int>();
                    foreach (string name in fields["names"].Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
                        versions[name] = File.Exists(Path.Combine(folder, name)) ? 1 : 0;
                    return JsonSerializer.Serialize(versions);
                }
        }
        return null;
    }

    Dictionary<string, string> Player(string id)
    {
        Dictionary<string, string> player;
        if (!players.TryGetValue(id, out player))
            players[id] = player = new Dictionary<string, string>();
        return player;
    }

    string Value(string id, string key, string fallback)
    {
        Dictionary<string, string> player;
        string value;
        return players.TryGetValue(id, out player) && player.TryGetValue(key, out value) ? value : fallback;
    }

    int SecondsLeft(string key)
    {
        DateTime end;
        return timers.TryGetValue(key, out end) ? Math.Max(0, (int)Math.Ceiling((end - DateTime.UtcNow).TotalSeconds)) : 0;
    }

    static string Now()
    {
        return DateTime.UtcNow.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
    }

    // A JSON object from name, value pairs.
    static string Json(params object[] pairs)
    {
        Dictionary<string, object> json = new Dictionary<string, object>();
        for (int i = 0; i < pairs.Length; i += 2)
            json[(string)pairs[i]] = pairs[i + 1];
        return JsonSerializer.Serialize(json);
    }

    // The url-encoded fields of the query string and of the POST body.
    static Dictionary<string, string> Fields(HttpListenerRequest request)
    {
        string text = request.Url.Query.TrimStart('?');
        if (request.HasEntityBody)
            using (StreamReader reader = new StreamReader(request.InputStream, Encoding.UTF8))
                text += "&" + reader.ReadToEnd();
        Dictionary<string, string> fields = new Dictionary<string, string>();
        foreach (string pair in text.Split('&', StringSplitOptions.RemoveEmptyEntries))
        {
            int i = pair.IndexOf('=');
            fields[WebUtility.UrlDecode(i < 0 ? pair : pair.Substring(0, i))] = i < 0 ? "" : WebUtility.UrlDecode(pair.Substring(i + 1));
        }
        return fields;
    }
}
