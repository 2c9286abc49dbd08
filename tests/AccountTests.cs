/*
 * Drives the account pages through Browser, which keeps cookies and follows redirects, so each
 * assertion checks where the server finally landed and which cookie it left. LogIn opens the
 * log-in page before clicking because Click posts the form of the page currently loaded, and each
 * call builds a new Browser, so every log-in starts without a session. Rows turns a grid into
 * lists of cells for the portal list tests. The tests rely on seeded users and records, and the
 * password test sets the original password back so it can run again.
 */
using Xunit;

namespace Site.Tests;

// Log in, change password, log off and the customer portal's pages.
public class AccountTests
{
    /// <summary>
    /// type is compared with the value attribute of each radio button in the usertype group, so
    /// only the button whose value equals it is posted as checked.
    /// </summary>
    static async Task<Browser> LogIn(string user, string password, string type = "rbCustomer")
    {
        var b = await new Browser().Open("/Account.aspx");
        return await b.Click("btnLogin", ("username", user), ("password", password), ("usertype", type));
    }

    /// <summary>
    /// Null when the container holds no UserSettings cookie, which the failed log-in case relies
    /// on.
    /// </summary>
    static string Cookie(Browser b) => b.Cookies.GetCookies(new Uri(Browser.SiteUrl))["UserSettings"]?.Value;

    /// <summary>
    /// Skip(1) drops the grid's header row; each remaining row becomes its list of cells, so r[0]
    /// is the first column.
    /// </summary>
    static List<IList<AngleSharp.Dom.IElement>> Rows(Browser b) =>
        b.Page.QuerySelectorAll("[id$=GridView1] tr").Skip(1).Select(r => (IList<AngleSharp.Dom.IElement>)r.Children.ToList()).ToList();

    [Fact]
    public async Task LogInGoesToThePortalOfTheChosenKind()
    {
        var b = await LogIn("acme", "acme-pass");
        Assert.Equal("/customers/CustomerPortal.aspx", b.Address.AbsolutePath);
        // The cookie must be SessionID= followed by 36 characters of lowercase hex and dashes.
        Assert.Matches("^SessionID=[0-9a-f-]{36}$", Cookie(b));
        // With the session cookie present, the log-in page sends the user straight back to the
        // portal.
        await b.Open("/Account.aspx");
        Assert.Equal("/customers/CustomerPortal.aspx", b.Address.AbsolutePath);

        Assert.Equal("/suppliers/SupplierPortal.aspx", (await LogIn("steel", "steel-pass", "rbSupplier")).Address.AbsolutePath);

        // A wrong password stays on the log-in page with logonError shown, an empty user name box
        // and no UserSettings cookie.
        b = await LogIn("acme", "wrong");
        Assert.Equal("/Account.aspx", b.Address.AbsolutePath);
        Assert.NotNull(b.Control("logonError"));
        // ?? "" treats a missing value attribute the same as an empty one.
        Assert.Equal("", b.Control("username").GetAttribute("value") ?? "");
        Assert.Null(Cookie(b));
    }

    [Fact]
    public async Task ChangePasswordTakesTheNewOneOnlyWithTheRightOldOne()
    {
        var b = await new Browser().Open("/ChangePassword.aspx");
        // The change-password form reuses the btnLogin name, so the same Click call works on it.
        await b.Click("btnLogin", ("username", "change"), ("password", "wrong"), ("newPassword", "change-new"));
        Assert.Equal("User not found or wrong credentials given!", b.Text("logonError"));

        await b.Click("btnLogin", ("username", "change"), ("password", "change-pass"), ("newPassword", "change-new"));
        Assert.Equal("/Default.aspx", b.Address.AbsolutePath);
        // Afterwards only the new password logs in; the old one stays on the log-in page.
        Assert.Equal("/customers/CustomerPortal.aspx", (await LogIn("change", "change-new")).Address.AbsolutePath);
        Assert.Equal("/Account.aspx", (await LogIn("change", "change-pass")).Address.AbsolutePath);

        // Sets the password back from change-new to change-pass so the next run starts from the
        // seeded state.
        b = await new Browser().Open("/ChangePassword.aspx");
        await b.Click("btnLogin", ("username", "change"), ("password", "change-new"), ("newPassword", "change-pass"));
        Assert.Equal("/Default.aspx", b.Address.AbsolutePath);
    }

    [Fact]
    public async Task LogOffExpiresTheSession()
    {
        var b = await LogIn("acme", "acme-pass");
        await b.Open("/LogOff.aspx");
        Assert.Equal("/Default.aspx", b.Address.AbsolutePath);
        // Log-off overwrites the session value with Expired rather than removing the cookie, and a
        // protected page then redirects to log in.
        Assert.Equal("SessionID=Expired", Cookie(b));
        await b.Open("/customers/Quotes.aspx");
        Assert.Equal("/Account.aspx", b.Address.AbsolutePath);
    }

    [Fact]
    public async Task PortalNamesTheCompanyOfTheSession()
    {
        var b = await LogIn("acme", "acme-pass");
        Assert.Equal("Logged In As: Acme Widgets Ltd", b.Text("lblName"));
        // The selector matches each href literally, so every portal link must be site-rooted and
        // spelled exactly as listed.
        foreach (var page in new[] { "customers/Quotes", "customers/SalesOrders", "customers/SalesInvoices", "customers/ProductionOrders",
            "customers/Communications", "customers/CustomerConcessions", "ChangePassword", "LogOff" })
            Assert.NotNull(b.Page.QuerySelector($"a[href='/{page}.aspx']"));
    }

    [Fact]
    public async Task QuotesOfTheCustomerWithLinksOnlyWhenReady()
    {
        var b = await (await LogIn("acme", "acme-pass")).Open("/customers/Quotes.aspx");
        // Keys rows by their trimmed first cell; a duplicate quote number would make ToDictionary
        // throw and fail the test.
        var rows = Rows(b).ToDictionary(r => r[0].TextContent.Trim());
        // Order() sorts the keys, so only the set of quotes matters, not the grid's order.
        Assert.Equal(new[] { "101", "102" }, rows.Keys.Order());
        Assert.Equal("Ready To View", rows["101"][3].TextContent.Trim());
        Assert.Equal("/customers/DocumentDownload.aspx?DT=Q&DID=101", rows["101"][4].QuerySelector("a").GetAttribute("href"));
        Assert.Equal("In Progress", rows["102"][3].TextContent.Trim());
        // A quote In Progress has no download link in column 4 at all.
        Assert.Null(rows["102"][4].QuerySelector("a"));
    }

    /// <summary>
    /// Each case gives a list page, the DT code its download links must carry (null where links are
    /// not checked) and the ids it must show.
    /// </summary>
    [Theory]
    [InlineData("SalesOrders", "SO", "111,112")]
    [InlineData("SalesInvoices", "SI", "121")]
    [InlineData("ProductionOrders", null, "131")]
    public async Task ListsHoldTheCustomersOwnRecords(string page, string type, string ids)
    {
        var b = await (await LogIn("acme", "acme-pass")).Open($"/customers/{page}.aspx");
        var rows = Rows(b);
        Assert.Equal(ids.Split(','), rows.Select(r => r[0].TextContent.Trim()).Order());
        // The link comes from each row's last cell, e.g. SalesOrders row 111 must link to
        // DT=SO&DID=111.
        if (type != null)
            Assert.All(rows, r => Assert.Equal($"/customers/DocumentDownload.aspx?DT={type}&DID={r[0].TextContent.Trim()}", r.Last().QuerySelector("a").GetAttribute("href")));
    }

    [Theory]
    [InlineData("acme", "Q", 101, "Quote-101.pdf")]
    [InlineData("acme", "SO", 111, "SOLRIVIO_SO-111.pdf")]
    [InlineData("acme", "SI", 121, "SI-121.pdf")]
    [InlineData("acme", "CC", 141, "Concession-141.pdf")]
    [InlineData("steel", "PO", 301, "PO-301.pdf")]
    [InlineData("steel", "PE", 501, "PE-501.pdf")]
    public async Task DocumentDownloadsAsNamedPdfOnlyWithASession(string user, string type, int id, string file)
    {
        // Supplier documents are fetched through the same customers path, with the supplier's
        // session.
        string path = $"/customers/DocumentDownload.aspx?DT={type}&DID={id}";
        // One second of slack so a temporary file written in the same second as the request still
        // counts as new.
        var start = DateTime.Now.AddSeconds(-1);
        var b = await (await LogIn(user, user + "-pass")).Open(path);
        Assert.Equal(file, b.Response.Content.Headers.ContentDisposition?.FileName);
        Assert.StartsWith("%PDF", b.Html);
        // the temporary copy in src/Web.config's DocumentTempFolder is gone once the download is sent
        var pdf = await b.Response.Content.ReadAsByteArrayAsync();
        // Compares by content rather than name, so the check holds whatever name the temporary
        // copy had.
        Assert.DoesNotContain(new DirectoryInfo("/tmp/").GetFiles("*.pdf"), f => f.LastWriteTime >= start && File.ReadAllBytes(f.FullName).SequenceEqual(pdf));
        // Without a session the same URL redirects to the log-in page.
        Assert.Equal("/Account.aspx", (await new Browser().Open(path)).Address.AbsolutePath);
    }
}
