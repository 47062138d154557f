using System.Globalization;
using System.Text.RegularExpressions;
using Newtonsoft.Json.Linq;
using UnityEngine;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// One run of the player against the site stand-ins (stubs/start.sh), with its own PlayerPrefs and the
// console (OpenURL, notifications) captured.
public sealed class Session : IDisposable
{
    public static readonly string Web = Environment.GetEnvironmentVariable("WEB_SERVER") ?? "http://127.0.0.1:6565";
    readonly StringWriter printed = new StringWriter();
    readonly TextWriter console = Console.Out;
    readonly Player player = new Player();
    public string Screen;

    public Session(string web = null)
    {
        CultureInfo.CurrentCulture = CultureInfo.DefaultThreadCurrentCulture = new CultureInfo("ru-RU");
        Environment.SetEnvironmentVariable("WEB_SERVER", web ?? Web);
        Environment.SetEnvironmentVariable("DB_SERVER", Environment.GetEnvironmentVariable("DB_SERVER") ?? "127.0.0.1");
        Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Directory.CreateTempSubdirectory().FullName);
        Console.SetOut(printed);
        Screen = player.Start();
    }

    public string Do(params string[] commands)
    {
        foreach (string c in commands) Screen = player.Execute(c);
        return Screen;
    }

    // What the app printed: OpenURL and notifications.
    public string Printed => printed.ToString();

    public void Dispose() => Console.SetOut(console);

    // The indented block of the screen under a path of object names (Panel2/Content).
    public string Block(string path)
    {
        string text = Screen;
        foreach (string name in path.Split('/'))
        {
            string[] lines = text.Split('\n');
            int i = Array.FindIndex(lines, l => Regex.IsMatch(l.TrimStart(), "^\\[?" + Regex.Escape(name) + "(\\]|:| |$)"));
            if (i < 0) return "";
            int indent = lines[i].Length - lines[i].TrimStart().Length;
            text = string.Join("\n", lines.Skip(i).TakeWhile((l, k) => k == 0 || l.Length - l.TrimStart().Length > indent));
        }
        return text;
    }

    public static List<string> Names(string block) => Regex.Matches(block, "ConcertName: (.*)").Select(m => m.Groups[1].Value).ToList();

    public static T Find<T>() where T : Component => All(Engine.Roots).Select(g => g.GetComponent<T>()).First(c => c != null);

    static IEnumerable<GameObject> All(IEnumerable<GameObject> gos) =>
        gos.SelectMany(g => new[] { g }.Concat(All(g.transform.Cast<Transform>().Select(t => t.gameObject))));

    public record Event(string Name, DateTime Start, int Hall, string Id);

    // The coming concerts as the site's API answers them.
    public static List<Event> Concerts(string address = "/Concert", string field = null, string value = null)
    {
        using var http = new HttpClient();
        var form = new FormUrlEncodedContent(field == null ? new Dictionary<string, string>() : new Dictionary<string, string> { [field] = value });
        string json = http.PostAsync(Web + address, form).Result.Content.ReadAsStringAsync().Result;
        return JArray.Parse(json).Select(e => new Event((string)e["name"],
            DateTime.ParseExact((string)e["start1"] ?? "01-01-0001 00:00:00", "dd-MM-yyyy HH:mm:ss", null), int.Parse((string)e["location"] ?? "0"), (string)e["id"] ?? (string)e["ide"])).ToList();
    }
}
