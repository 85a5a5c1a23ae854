using System.Net;
using System.Text.RegularExpressions;
using Npgsql;

/// <summary>
/// A signed-in browser session against the running site: GETs a page, posts its form back with
/// the hidden fields it rendered, and makes ASP.NET client callbacks. Also reaches the database.
/// </summary>
public class Site
{
    public const string Root = "http://127.0.0.1:8080/";
    public const string Db = "Host=127.0.0.1;Port=5433;Username=enterprise;Password=enterprise;Database=enterprise";
    /// <summary>The web root (src/) of this checkout, where the site writes its files.</summary>
    public static readonly string SourceRoot = FindSource();
    readonly HttpClient http;
    public string Html { get; private set; }
    public Uri Url { get; private set; }

    public Site()
    {
        http = new HttpClient(new HttpClientHandler { CookieContainer = new CookieContainer() }) { BaseAddress = new Uri(Root) };
    }

    public static async Task<Site> SignIn(string login = "admin", string password = "admin")
    {
        var site = new Site();
        await site.Get("Default.aspx");
        await site.Post(new() { ["txtLogin"] = login, ["txtPassword"] = password, ["btnLogin"] = "Sign in" });
        return site;
    }

    public async Task<string> Get(string path) => await Read(await http.GetAsync(path));

    /// <summary>Posts the current page's form: its inputs as rendered, changed by <paramref name="fields"/>.</summary>
    public async Task<string> Post(Dictionary<string, string> fields, string fileField = null, string fileName = null, byte[] file = null)
    {
        var values = CurrentValues(fields);
        HttpContent content;
        if (fileField != null)
        {
            var multi = new MultipartFormDataContent();
            foreach (var v in values) multi.Add(new StringContent(v.Value), v.Key);
            multi.Add(new ByteArrayContent(file), fileField, fileName);
            content = multi;
        }
        else content = new FormUrlEncodedContent(values);
        return await Read(await http.PostAsync(Url, content));
    }

    /// <summary>
    /// An ASP.NET client callback to the control <paramref name="target"/>, posting the form as it
    /// stands (as the stand-in's client script does). Returns the answer without its length prefix;
    /// inputs in an answer's "html" replace the page's in later requests, as in the browser.
    /// </summary>
    public async Task<string> Callback(string target, string argument, Dictionary<string, string> fields = null)
    {
        var values = CurrentValues(fields);
        values["__CALLBACKID"] = target;
        values["__CALLBACKPARAM"] = argument;
        var response = await http.PostAsync(Url, new FormUrlEncodedContent(values));
        string text = await response.Content.ReadAsStringAsync();
        int bar = text.IndexOf('|');
        if (bar > 0 && int.TryParse(text.Substring(0, bar), out int skip)) text = text.Substring(bar + 1 + skip);
        if (text.StartsWith("{") && System.Text.Json.JsonDocument.Parse(text).RootElement.TryGetProperty("html", out var html))
            foreach (var v in FormValues(html.GetString())) updated[v.Key] = v.Value;
        return text;
    }

    readonly Dictionary<string, string> updated = new();

    Dictionary<string, string> CurrentValues(Dictionary<string, string> fields)
    {
        var values = FormValues(Html);
        foreach (var v in updated) values[v.Key] = v.Value;
        foreach (var f in fields ?? new()) values[f.Key] = f.Value;
        return values;
    }

    async Task<string> Read(HttpResponseMessage response)
    {
        Url = response.RequestMessage.RequestUri;
        Html = await response.Content.ReadAsStringAsync();
        Response = response;
        updated.Clear();
        return Html;
    }

    public HttpResponseMessage Response { get; private set; }

    /// <summary>The successful controls of the first form: inputs with a value, checked boxes, selected options.</summary>
    public static Dictionary<string, string> FormValues(string html)
    {
        var values = new Dictionary<string, string>();
        foreach (Match m in Regex.Matches(html, @"<input\b[^>]*>", RegexOptions.IgnoreCase))
        {
            string tag = m.Value, name = Attr(tag, "name"), type = (Attr(tag, "type") ?? "text").ToLowerInvariant();
            if (name == null || type is "submit" or "button" or "image" or "file") continue;
            if (type is "checkbox" or "radio" && !Regex.IsMatch(tag, @"\bchecked\b", RegexOptions.IgnoreCase)) continue;
            values[name] = WebUtility.HtmlDecode(Attr(tag, "value") ?? (type == "checkbox" ? "on" : ""));
        }
        foreach (Match m in Regex.Matches(html, @"<select\b([^>]*)>(.*?)</select>", RegexOptions.IgnoreCase | RegexOptions.Singleline))
        {
            string name = Attr(m.Groups[1].Value, "name");
            var options = Regex.Matches(m.Groups[2].Value, @"<option\b[^>]*>", RegexOptions.IgnoreCase);
            var selected = options.FirstOrDefault(o => o.Value.Contains("selected")) ?? options.FirstOrDefault();
            if (name != null && selected != null) values[name] = WebUtility.HtmlDecode(Attr(selected.Value, "value") ?? "");
        }
        return values;
    }

    static string Attr(string tag, string name)
    {
        var m = Regex.Match(tag, @"\b" + name + @"\s*=\s*(?:""([^""]*)""|'([^']*)')", RegexOptions.IgnoreCase);
        return m.Success ? m.Groups[1].Success ? m.Groups[1].Value : m.Groups[2].Value : null;
    }

    static string FindSource()
    {
        var dir = new DirectoryInfo(AppContext.BaseDirectory);
        while (!File.Exists(Path.Combine(dir.FullName, "src", "web.config"))) dir = dir.Parent;
        return Path.Combine(dir.FullName, "src");
    }

    /// <summary>A user of the seeded company, password "pw", last in <paramref name="segment"/>, with one page right.</summary>
    public static void NewUser(string login, int segment, string page, string access)
    {
        Scalar("INSERT INTO tbl_master_user (user_name, user_loginId, user_password, user_company, user_lastsegment) " +
            "VALUES ($1, $1, encode(sha256('pw'::bytea), 'hex'), 'COA0000001', $2) ON CONFLICT DO NOTHING", login, segment);
        Scalar("INSERT INTO tbl_trans_PageAccess SELECT user_id, $2, $3 FROM tbl_master_user WHERE user_loginId=$1 ON CONFLICT DO NOTHING", login, page, access);
    }

    public static object Scalar(string sql, params object[] args)
    {
        using var con = new NpgsqlConnection(Db);
        con.Open();
        using var cmd = new NpgsqlCommand(sql, con);
        foreach (var a in args) cmd.Parameters.Add(new NpgsqlParameter { Value = a });
        return cmd.ExecuteScalar();
    }
}
