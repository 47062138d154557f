/*
 * Runs the app's player in-process for one test and reads its output. The constructor points the
 * player at a web address through environment variables, gives it a fresh persistent data folder,
 * captures the console and starts it. Do feeds text commands and keeps the latest screen text;
 * Block cuts that text down to the indented part under a path of names, and Names reads concert
 * names from it. Concerts asks the API directly for expected data, and Site relays requests to the
 * API while recording them and rewriting chosen answers. Because the setup changes process-wide
 * variables and console writers, the tests run one at a time.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the player against the site stand-ins (stubs/start.sh), with its own PlayerPrefs and the
// console (OpenURL, notifications) captured.
public sealed class Session : IDisposable
{
    /// <summary>
    /// Read once, when the type is first used and before any constructor overwrites WEB_SERVER, so
    /// it stays the API address even while a session points the player elsewhere.
    /// </summary>
    public static readonly string Web = Environment.GetEnvironmentVariable("WEB_SERVER") ?? "http://127.0.0.1:6565";
    readonly StringWriter printed = new StringWriter();
    readonly StringWriter logged = new StringWriter();
    /// <summary>
    /// The writers in place at construction, which Dispose puts back.
    /// </summary>
    readonly TextWriter console = Console.Out, errors = Console.Error;
    readonly Player player = new Player();
    public string Screen;

    public Session(string web = null)
    {
        // Both the current and the default thread culture are set, so threads the player starts
        // also format in ru-RU; a test that needs another culture sets it after this.
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ru-RU");
        Environment.SetEnvironmentVariable("WEB_SERVER", web ?? Web);
        Environment.SetEnvironmentVariable("DB_SERVER", Environment.GetEnvironmentVariable("DB_SERVER") ?? "127.0.0.1");
        // A new temporary folder for each session, so no saved data carries over between tests.
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        // Capturing starts before Start, so output written during startup is kept too.
        Console.SetOut(printed);
        Console.SetError(logged);
        Screen = player.Start();
    }

    public string Do(params string[] commands)
    {
        // Each command replaces Screen with the screen after it; only the last screen is returned.
        foreach (string c in commands) Screen = player.Execute(c);
        return Screen;
    }

    // What the app printed: OpenURL and notifications.
    public string Printed => printed.ToString();

    // What the app logged (Debug.Log), exceptions among it.
    public string Logged => logged.ToString();

    public void Dispose()
    {
        // Restoring what this session captured means nested sessions must end in reverse order to
        // get back to the real console, as nested using statements do.
        Console.SetOut(console);
        Console.SetError(errors);
    }

    // The indented block of the screen under a path of object names (Panel2/Content).
    public string Block(string path)
    {
        string text = Screen;
        foreach (string name in path.Split('/'))
        {
            string[] lines = text.Split('\n');
            // A line matches when, after its indent, it starts with the name, optionally preceded
            // by [, and followed by ], a colon, a space or the end of the line; Btn2Selected
            // therefore does not match Btn2.
            int i = Array.FindIndex(lines, l => Regex.IsMatch(l.TrimStart(), "^\\[?" + Regex.Escape(name) + "(\\]|:| |$)"));
            if (i < 0) return "";
            // The indent is counted in leading whitespace characters.
            int indent = lines[i].Length - lines[i].TrimStart().Length;
            // Keeps the matched line and the lines after it that are indented deeper, up to the
            // first line at the same or lesser indent; the next name is searched only inside this
            // block, and any missing name gives an empty string.
            text = string.Join("\n", lines.Skip(i).TakeWhile((l, k) => k == 0 || l.Length - l.TrimStart().Length > indent));
        }
        return text;
    }

    /// <summary>
    /// Takes the rest of each line after "ConcertName: ", in screen order.
    /// </summary>
    public static List<string> Names(string block) => Regex.Matches(block, "ConcertName: (.*)").Select(m => m.Groups[1].Value).ToList();

    /// <summary>
    /// Searches depth-first, each object before its children and the roots in engine order; First
    /// throws when no object has a T.
    /// </summary>
    public static T Find<T>() where T : Component => All(Engine.Roots).Select(g => g.GetComponent<T>()).First(c => c != null);

    static IEnumerable<GameObject> All(IEnumerable<GameObject> gos) =>
        gos.SelectMany(g => new[] { g }.Concat(All(g.transform.Cast<Transform>().Select(t => t.gameObject))));

    /// <summary>
    /// Hall is the API's location number, or 0 when it is absent.
    /// </summary>
    public record Event(string Name, DateTime Start, int Hall, string Id);

    // The coming concerts as the site's API answers them.
    public static List<Event> Concerts(string address = "/Concert", string field = null, string value = null)
    {
        using var http = new HttpClient();
        var form = new FormUrlEncodedContent(field == null ? new Dictionary<string, string>() : new Dictionary<string, string> { [field] = value });
        // Blocks on the POST; with no field the form is empty.
        string json = http.PostAsync(Web + address, form).Result.Content.ReadAsStringAsync().Result;
        // start1 must be in the form dd-MM-yyyy HH:mm:ss; a missing start1 gives
        // DateTime.MinValue, and a missing id falls back to ide.
        return JArray.Parse(json).Select(e => new Event((string)e["name"],
            DateTime.ParseExact((string)e["start1"] ?? "01-01-0001 00:00:00", "dd-MM-yyyy HH:mm:ss", null), int.Parse((string)e["location"] ?? "0"), (string)e["id"] ?? (string)e["ide"])).ToList();
    }
}

// The site as the API stand-in answers it, but for the addresses whose answer a test changes; it keeps
// every address it was asked.
public sealed class Site : IDisposable
{
    readonly System.Net.HttpListener listener = new System.Net.HttpListener();
    readonly HttpClient http = new HttpClient();
    public readonly Dictionary<string, Func<JArray, JArray>> Change = new Dictionary<string, Func<JArray, JArray>>();
    public readonly List<string> Asked = new List<string>();
    public readonly string Address;

    public Site()
    {
        // Binding port 0 lets the system pick a free port, which is released again and then taken
        // by the HTTP listener.
        var free = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        free.Start();
        Address = "http://127.0.0.1:" + ((System.Net.IPEndPoint)free.LocalEndpoint).Port;
        free.Stop();
        listener.Prefixes.Add(Address + "/");
        listener.Start();
        string web = Session.Web;
        // Serves one request at a time until the listener closes; GetContextAsync then throws and
        // the loop returns.
        Task.Run(async () =>
        {
            while (listener.IsListening)
            {
                System.Net.HttpListenerContext c;
                try { c = await listener.GetContextAsync(); } catch { return; }
                // Every path is recorded with its query before forwarding, including paths whose
                // answer is kept as it is.
                Asked.Add(c.Request.Url.PathAndQuery);
                // The request goes to Session.Web with the same method, path, query, body and
                // content type.
                var ask = new HttpRequestMessage(new HttpMethod(c.Request.HttpMethod), web + c.Request.Url.PathAndQuery);
                if (c.Request.HasEntityBody)
                {
                    ask.Content = new StreamContent(c.Request.InputStream);
                    ask.Content.Headers.ContentType = System.Net.Http.Headers.MediaTypeHeaderValue.Parse(c.Request.ContentType);
                }
                byte[] body = await (await http.SendAsync(ask)).Content.ReadAsByteArrayAsync();
                // The rewrite is chosen by path alone and needs the answer to be a JSON array; the
                // new text is written back as UTF-8.
                if (Change.TryGetValue(c.Request.Url.AbsolutePath, out var change))
                {
                    body = System.Text.Encoding.UTF8.GetBytes(change(JArray.Parse(System.Text.Encoding.UTF8.GetString(body))).ToString());
                }
                // The answer goes back with the listener's default status, whatever the API
                // answered.
                await c.Response.OutputStream.WriteAsync(body);
                c.Response.Close();
            }
        });
    }

    /// <summary>
    /// Closing the listener ends the serving loop.
    /// </summary>
    public void Dispose() => listener.Close();
}
