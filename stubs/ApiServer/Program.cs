// Stand-in of the site's JSON API (the https://…:6565 addresses in src/). Each address is a query on the
// site's database stand-in (stubs/site.sql), read as the app's database user; any other GET answers a
// blank placeholder PNG. Listens on 127.0.0.1:6565; DB_SERVER names the database host.
using MySql.Data.MySqlClient;

const string Events = "SELECT icon, location, name, DATE_FORMAT(start, '%d-%m-%Y %H:%i:%s') AS start1, description, id, ";
const string Coming = " FROM events WHERE start > NOW() ORDER BY start";
// A blank white 320x200 placeholder picture.
byte[] blankPng = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAUAAAADICAAAAAC8b2d3AAABCUlEQVR42u3QMQEAAAwCIPuX1hB7dkAEUk6iQKBAgQIRKFCgQAQKFCgQgQIFCkSgQIECEShQoEAEChQoEIECBQpEoECBAhEoUKBABAoUKFAgAgUKFIhAgQIFIlCgQIEIFChQIAIFChSIQIECBSJQoECBCBQoUCACBQoUiECBAgUKVCBQoECBCBQoUCACBQoUiECBAgUiUKBAgQgUKFAgAgUKFIhAgQIFIlCgQIEIFChQIAIFChQoEIECBQpEoECBAhEoUKBABAoUKBCBAgUKRKBAgQIRKFCgQAQKFCgQgQIFCkSgQIECBSoQKFCgQAQKFCgQgQIFCkSgQIECEShQoEAEChQoEIECvxpYHRSYj+QK/QAAAABJRU5ErkJggg==");
string connection = "SERVER=" + (Environment.GetEnvironmentVariable("DB_SERVER") ?? "127.0.0.1")
    + ";DATABASE=<database>;UID=<user>;PASSWORD=<password>;";

var app = WebApplication.Create(args);

app.MapPost("/Main", () => Query("SELECT icon, location" + Coming + " LIMIT 10"));
app.MapPost("/Concert", () => Query(Events + "shortdesc AS Shortdeck, idspb, season" + Coming));
app.MapPost("/Genre", async (HttpRequest r) => Query(
    "SELECT c.event_id AS ide FROM event_categories c JOIN events e ON e.id = c.event_id WHERE c.category_id = @p0 AND e.start > NOW() ORDER BY e.start",
    (await r.ReadFormAsync())["GenreId"].ToString()));
app.MapPost("/Genre1", async (HttpRequest r) => ByIds(Events + "shortdesc AS Shortdesc, id AS ide", await r.ReadFormAsync()));
app.MapPost("/Detyam", () => Query("SELECT introtext FROM articles WHERE category = @p0 ORDER BY id", "detyam"));
app.MapPost("/DetyamInfo", async (HttpRequest r) => ByIds(Events + "shortdesc AS Shortdeck, shortdesc AS introtext", await r.ReadFormAsync()));
app.MapPost("/Aboniments", () => Query("SELECT title, introtext, `fulltext`, location AS Location FROM articles WHERE category = @p0 ORDER BY id", "abonement"));
app.MapPost("/izmen", () => Query("SELECT `fulltext` FROM articles WHERE category = @p0 ORDER BY id", "izmen"));
app.MapPost("/ModnayaClassica", () => Query("SELECT title, alias FROM articles WHERE category = @p0 ORDER BY id", "modnaya"));
app.MapGet("/{**path}", () => Results.Bytes(blankPng, "image/png"));

app.Run("http://127.0.0.1:6565");

// The events whose ids the form field info lists ("1, 2, 3"), by start.
List<Dictionary<string, string>> ByIds(string select, IFormCollection form)
{
    string[] ids = form["info"].ToString().Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
    if (ids.Length == 0) return new List<Dictionary<string, string>>();
    string names = string.Join(", ", ids.Select((_, i) => "@p" + i));
    return Query(select + " FROM events WHERE id IN (" + names + ") ORDER BY start", ids);
}

List<Dictionary<string, string>> Query(string sql, params string[] values)
{
    using var db = new MySqlConnection(connection);
    db.Open();
    using var cmd = new MySqlCommand(sql, db);
    for (int i = 0; i < values.Length; i++) cmd.Parameters.AddWithValue("@p" + i, values[i]);
    using MySqlDataReader reader = cmd.ExecuteReader();
    var rows = new List<Dictionary<string, string>>();
    while (reader.Read())
    {
        var row = new Dictionary<string, string>();
        for (int i = 0; i < reader.FieldCount; i++) row[reader.GetName(i)] = reader.IsDBNull(i) ? null : reader.GetValue(i).ToString();
        rows.Add(row);
    }
    return rows;
}
