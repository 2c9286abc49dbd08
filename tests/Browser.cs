using System.Net;
using AngleSharp.Dom;
using AngleSharp.Html.Dom;
using AngleSharp.Html.Parser;
using Microsoft.Data.Sqlite;
using MimeKit;

namespace Site.Tests;

// A browser for the tests: keeps cookies, follows redirects, and posts a page's form
// with its fields as a person would, naming ASP.NET controls by the end of their name.
public class Browser
{
    public static readonly string SiteUrl = Environment.GetEnvironmentVariable("SITE_URL") ?? "http://127.0.0.1:8080";
    public readonly CookieContainer Cookies = new CookieContainer();
    readonly HttpClient client;
    public HttpResponseMessage Response;
    public string Html;
    public IHtmlDocument Page;
    public Uri Address => Response.RequestMessage.RequestUri;

    public Browser(bool followRedirects = true)
    {
        client = new HttpClient(new HttpClientHandler { CookieContainer = Cookies, AllowAutoRedirect = followRedirects }) { BaseAddress = new Uri(SiteUrl), Timeout = TimeSpan.FromMinutes(3) };
    }

    public async Task<Browser> Open(string path)
    {
        return await Take(await client.GetAsync(path));
    }

    async Task<Browser> Take(HttpResponseMessage response)
    {
        Response = response;
        Html = await response.Content.ReadAsStringAsync();
        Page = new HtmlParser().ParseDocument(Html);
        return this;
    }

    // The element whose name (or id) is the given control name or ends with "$" + it.
    public IElement Control(string name)
    {
        return Page.QuerySelectorAll("[name],[id]").FirstOrDefault(e => Ends(e.GetAttribute("name"), name, '$') || Ends(e.Id, name, '_'));
    }

    static bool Ends(string full, string name, char sep)
    {
        return full != null && (full == name || full.EndsWith(sep + name.Replace('$', sep)));
    }

    public string Text(string id) => Control(id)?.TextContent.Trim();

    // Posts the form as a browser does when the named submit button is clicked. Values: control name
    // suffix -> text for a text box, "on"/"off" for a check box, or the radio button's value.
    public async Task<Browser> Click(string button, params (string name, string value)[] values)
    {
        var form = (IHtmlFormElement)Page.Forms[0];
        var fields = new List<KeyValuePair<string, string>>();
        var given = values.ToDictionary(v => Resolve(v.name), v => v.value);
        foreach (var e in form.Elements)
        {
            string name = e.GetAttribute("name");
            if (name == null || e.HasAttribute("disabled")) continue;
            string type = (e.GetAttribute("type") ?? "").ToLowerInvariant();
            string value = e is IHtmlTextAreaElement ta ? ta.Value : e.GetAttribute("value") ?? "";
            if (e is IHtmlInputElement && (type == "checkbox" || type == "radio"))
            {
                bool on = e.HasAttribute("checked");
                if (type == "checkbox" && given.TryGetValue(name, out var c)) on = c == "on";
                if (type == "radio" && given.TryGetValue(e.Id, out var r)) on = r == "on";
                else if (type == "radio" && given.TryGetValue(name, out var v)) on = v == value;
                if (on) fields.Add(new(name, e.GetAttribute("value") ?? "on"));
                continue;
            }
            if (type == "submit" || type == "button" || e is IHtmlButtonElement)
            {
                if (name == Resolve(button)) fields.Add(new(name, value));
                continue;
            }
            if (e is IHtmlSelectElement sel) value = sel.Value;
            fields.Add(new(name, given.TryGetValue(name, out var g) ? g : value));
        }
        string action = form.GetAttribute("action") ?? "";
        var target = new Uri(Address, action.Length > 0 ? WebUtility.HtmlDecode(action) : Address.PathAndQuery);
        return await Take(await client.PostAsync(target, new FormUrlEncodedContent(fields)));
    }

    string Resolve(string name)
    {
        var e = Control(name);
        if (e == null) throw new Xunit.Sdk.XunitException("no control " + name + " on " + Address);
        return e.GetAttribute("type") == "radio" && e.Id != null && Ends(e.Id, name, '_') ? e.Id : e.GetAttribute("name");
    }
}

// The mails that the mail server on 127.0.0.1 kept (site.sh: MAIL_DIR, a maildir).
public static class Mail
{
    static string Dir => Environment.GetEnvironmentVariable("MAIL_DIR") ?? "../.run/mail";

    public static List<MimeMessage> All()
    {
        var dir = Path.Combine(Dir, "new");
        if (!Directory.Exists(dir)) return new List<MimeMessage>();
        return Directory.GetFiles(dir).Select(f => MimeMessage.Load(f)).ToList();
    }

    // Waits briefly for a mail whose subject contains the text.
    public static MimeMessage Find(string subject)
    {
        for (int i = 0; i < 50; i++)
        {
            var m = All().FirstOrDefault(x => x.Subject.Contains(subject));
            if (m != null) return m;
            Thread.Sleep(100);
        }
        return null;
    }
}

// Reads the stand-ins' SQLite files, to see what a job stored.
public static class Data
{
    public static string SqlDatabase(string name) => Path.Combine(Environment.GetEnvironmentVariable("SQL_DIR") ?? "../.run/sql", name + ".db");
    public static string Datahub => Environment.GetEnvironmentVariable("DATAHUB_DB") ?? "../.run/datahub/datahub.db";

    public static List<object[]> Query(string file, string sql, params (string, object)[] args)
    {
        using var cn = new SqliteConnection("Data Source=" + file);
        cn.Open();
        using var cmd = cn.CreateCommand();
        cmd.CommandText = sql;
        foreach (var (n, v) in args) cmd.Parameters.AddWithValue(n, v);
        using var r = cmd.ExecuteReader();
        var rows = new List<object[]>();
        while (r.Read()) { var row = new object[r.FieldCount]; r.GetValues(row); rows.Add(row); }
        return rows;
    }
}
