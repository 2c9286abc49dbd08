/*
 * Walks the supplier side: the portal and order list under a log-in, order and enquiry pages
 * reached from direct links carrying POID or PEID and CID without a session, and the invoicing
 * flow. Grid rows repeat the same control ids, so C picks the row-th element whose name ends in
 * $id, and N gives its full name for Click, which then sets that row only. Results are checked in
 * the datahub SQLite file through Db and in mails read by Mail. Tests change seeded orders and
 * enquiries, such as acknowledging 301, so they expect a freshly seeded database.
 */
using Xunit;

namespace Site.Tests;

public class SupplierTests
{
    /// <summary>
    /// Logs in as the seeded supplier, choosing the radio button whose value is rbSupplier.
    /// </summary>
    static async Task<Browser> LogIn()
    {
        var b = await new Browser().Open("/Account.aspx");
        return await b.Click("btnLogin", ("username", "steel"), ("password", "steel-pass"), ("usertype", "rbSupplier"));
    }

    // Control id of the given grid row (0 = first data row), and its full name.
    static AngleSharp.Dom.IElement C(Browser b, string id, int row) => b.Page.QuerySelectorAll($"[name$='${id}']").ElementAt(row);

    /// <summary>
    /// Click resolves a full name to itself, since a name always ends with itself.
    /// </summary>
    static string N(Browser b, string id, int row) => C(b, id, row).GetAttribute("name");

    /// <summary>
    /// Joins all header texts with "|" so Contains can test for a column by its title.
    /// </summary>
    static string Headers(Browser b) => string.Join("|", b.Page.QuerySelectorAll("th").Select(t => t.TextContent.Trim()));

    /// <summary>
    /// Runs without parameters, so the SQL carries its ids as literals.
    /// </summary>
    static List<object[]> Db(string sql) => Data.Query(Data.Datahub, sql);

    [Fact]
    public async Task PortalNamesTheSupplierAndListsItsPurchaseOrdersWithPdfLinks()
    {
        var b = await LogIn();
        Assert.Equal("/suppliers/SupplierPortal.aspx", b.Address.AbsolutePath);
        Assert.Equal("Logged In As: Steel Supplies Ltd", b.Text("lblName"));
        var other = new Browser();
        // A cookie holding only an unrelated setting and no SessionID must still end in a 200
        // response, not a server error.
        other.Cookies.Add(new System.Net.Cookie("UserSettings", "Theme=Dark", "/", new Uri(Browser.SiteUrl).Host));
        Assert.Equal(System.Net.HttpStatusCode.OK, (await other.Open("/suppliers/SupplierPortal.aspx")).Response.StatusCode);
        await b.Open("/suppliers/PurchaseOrders.aspx");
        var links = b.Page.QuerySelectorAll("a[href*='DT=PO']").Select(a => a.GetAttribute("href")).ToList();
        // Purchase order links are found by DT=PO; the ids after DID= must be exactly 301 to 305.
        Assert.Equal(new[] { "301", "302", "303", "304", "305" }, links.Select(l => l.Split("DID=")[1]).Order());
        await b.Open(links[0]);
        Assert.StartsWith("%PDF", b.Html);
    }

    [Fact]
    public async Task AcknowledgingAnOrderFromItsLinkSavesItAndMailsTheBuyer()
    {
        var b = await new Browser().Open("/suppliers/PurchaseOrderDetailsDirect.aspx?POID=302&CID=3");
        // Headers depend on the order: 302 must show C of C and COSHH columns but not C of A,
        // while 301 shows none.
        Assert.Contains("C of C Required", Headers(b));
        Assert.Contains("COSHH Data Sheets Required", Headers(b));
        Assert.DoesNotContain("C of A Required", Headers(b));

        await b.Open("/suppliers/PurchaseOrderDetailsDirect.aspx?POID=303&CID=3");
        Assert.Equal("This order has already been acknowledged.", b.Text("lblAckTitle"));
        // An acknowledged order shows a notice and no submit control.
        Assert.Null(b.Control("submit"));

        await b.Open("/suppliers/PurchaseOrderDetailsDirect.aspx?POID=301&CID=3");
        Assert.Equal("Goods In, Unit 1, Example Park", b.Text("lblDeliverTo"));
        Assert.Equal("Accounts Payable, Example House", b.Text("lblInvoiceTo"));
        Assert.DoesNotContain("C of", Headers(b));
        // Prices are shown with two decimals.
        Assert.Equal("3.20", C(b, "txtPrice", 0).GetAttribute("value"));
        await b.Click("submit");
        Assert.Equal("/suppliers/SubmissionDone.aspx", b.Address.AbsolutePath);
        // SQLite returns integers as long, hence 2L; both lines of 301 must carry the default
        // note.
        Assert.Equal(2L, Db("SELECT COUNT(*) FROM PurchaseOrderLines WHERE PO_ID = 301 AND Acknowledged = 1 AND Notes = 'No Issues Reported.'")[0][0]);
        Assert.Equal(1L, Db("SELECT Acknowledged FROM PurchaseOrders WHERE PO_ID = 301")[0][0]);
        var mail = Mail.Find("Purchase Order 301 (Steel Supplies Ltd) Acknowledged and Accepted.");
        Assert.Equal("buyer@briravanengineering.example", mail.To.Mailboxes.Single().Address);
    }

    [Fact]
    public async Task ReturningAnOrderWithChangesSavesTheNotesAndMailsThem()
    {
        var b = await new Browser().Open("/suppliers/PurchaseOrderDetailsDirect.aspx?POID=304&CID=3");
        // cancel leads to the correction page instead of acknowledging.
        await b.Click("cancel");
        Assert.Equal("/suppliers/CorrectPurchaseOrderDetailsDirect.aspx", b.Address.AbsolutePath);
        // Dates are shown day/month/year; row 1 starts with a date and cbCanSupply ticked.
        Assert.Equal("15/01/2027", C(b, "txtDateRequired", 1).GetAttribute("value"));
        Assert.True(C(b, "cbCanSupply", 1).HasAttribute("checked"));
        // Row 0 cannot supply, row 1 gets a new date and row 2 a new price, each with a note; full
        // names make each value hit only its row.
        await b.Click("submit", (N(b, "cbCanSupply", 0), "off"), (N(b, "txtNotes", 0), "Out of stock"),
            (N(b, "txtDateRequired", 1), "20/02/2027"), (N(b, "txtNotes", 1), "Mill delay"),
            (N(b, "txtPrice", 2), "8.00"), (N(b, "txtNotes", 2), "Price rise"));
        Assert.Equal("/suppliers/SubmissionDone.aspx", b.Address.AbsolutePath);
        var lines = Db("SELECT Acknowledged, Notes FROM PurchaseOrderLines WHERE PO_ID = 304 ORDER BY PO_Line_ID");
        // Only the tail of row 0's note is checked, ending with the reason after " - ".
        Assert.EndsWith("t Supply - Out of stock", (string)lines[0][1]);
        Assert.StartsWith("New Date: 20/02/2027", (string)lines[1][1]);
        Assert.Contains("Mill delay", (string)lines[1][1]);
        Assert.StartsWith("New Unit Price (£): 8.00", (string)lines[2][1]);
        // Every line stays unacknowledged when changes are returned.
        Assert.All(lines, l => Assert.Equal(0L, l[0]));
        var body = Mail.Find("ATTENTION - Purchase Order 304").HtmlBody;
        Assert.Contains("Reason Cant Supply:</span><span style='font-size:14px; font-family:Arial; color:red; font-weight:600'> Out of stock", body);
        Assert.Contains("New Delivery Date: 20/02/2027", body);
        Assert.Contains("Original Unit Price (£): 7.25", body);
        Assert.Contains("New Unit Price (£): 8.00", body);
        // The mail shows both the original and the new price, and 4.00 must not appear as a new
        // price.
        Assert.DoesNotContain("New Unit Price (£): 4.00", body);
    }

    [Fact]
    public async Task TickedOrdersAndLinesGoOnToBeInvoiced()
    {
        var b = await LogIn();
        await b.Open("/suppliers/InvoicePurchaseOrders.aspx");
        await b.Click("btnNext");
        // Next with nothing ticked stays on the order list.
        Assert.Equal("/suppliers/InvoicePurchaseOrders.aspx", b.Address.AbsolutePath);
        // Finds the row whose first cell is 305 and ticks its checkbox.
        var row = b.Page.QuerySelectorAll("tr").First(tr => tr.QuerySelector("td")?.TextContent.Trim() == "305");
        await b.Click("btnNext", (row.QuerySelector("input[type=checkbox]").GetAttribute("name"), "on"));
        Assert.Equal("?pos=305,-122", b.Address.Query);
        Assert.Equal(new[] { "2.50", "10.00" }, b.Page.QuerySelectorAll("[name$='$txtPrice']").Select(e => e.GetAttribute("value")));
        Assert.Equal(new[] { "25.00", "40.00" }, b.Page.QuerySelectorAll("[name$='$txtTotal']").Select(e => e.GetAttribute("value")));
        // The two lines of 305 show price and total with two decimals, and RM-1003 must not be
        // listed.
        Assert.DoesNotContain("RM-1003", b.Html);
        await b.Click("btnNext", (N(b, "cbSelected", 0), "on"), (N(b, "cbSelected", 1), "on"));
        // Ticking both lines passes their ids and -122 in pods, and v is their summed total: 25.00
        // + 40.00 = 65.00.
        Assert.Equal("/suppliers/InvoicePurchaseOrdersInvoiceDetails.aspx?pods=3051,3052,-122&v=65.00", b.Address.PathAndQuery);
        await b.Open("/suppliers/InvoicePurchaseOrdersConfirmation.aspx");
        Assert.Equal("/suppliers/InvoicePurchaseOrdersConfirmation.aspx", b.Address.AbsolutePath);
        // The confirmation page opens with the session, while a new Browser without one is sent to
        // log in.
        Assert.Equal("/Account.aspx", (await new Browser().Open("/suppliers/InvoicePurchaseOrdersConfirmation.aspx")).Address.AbsolutePath);
    }

    [Fact]
    public async Task AnEnquiryIsCopiedDownSavedAndSubmittedLoggedIn()
    {
        var b = await LogIn();
        await b.Open("/suppliers/PurchaseEnquiryReturnDetails.aspx?PEID=501");
        // Row 2's price is read-only while row 0's can be edited.
        Assert.True(C(b, "txtPrice", 2).HasAttribute("readonly"));
        Assert.False(C(b, "txtPrice", 0).HasAttribute("readonly"));
        // Clicking row 0's btnClick copies its notes, carriage, other, DTQ and lead time down to
        // row 1, formatted as 5.00 and 1.50; the price is not copied, leaving row 1 at 0.00.
        await b.Click(N(b, "btnClick", 0), (N(b, "txtNotes", 0), "Tooling extra"), (N(b, "txtCarriage", 0), "5"),
            (N(b, "txtOther", 0), "1.5"), (N(b, "cbDTQ", 0), "on"), (N(b, "txtLeadTimeDays", 0), "14"), (N(b, "txtPrice", 0), "3.25"));
        Assert.Equal(new[] { "Tooling extra", "5.00", "1.50", "14" }, new[] { "txtNotes", "txtCarriage", "txtOther", "txtLeadTimeDays" }.Select(id => C(b, id, 1).GetAttribute("value")));
        Assert.True(C(b, "cbDTQ", 1).HasAttribute("checked"));
        Assert.Equal("0.00", C(b, "txtPrice", 1).GetAttribute("value"));

        // Button3 saves without finishing, after clearing DTQ on both rows.
        await b.Click("Button3", (N(b, "cbDTQ", 0), "off"), (N(b, "cbDTQ", 1), "off"));
        Assert.Equal("/suppliers/PurchaseEnquiries.aspx", b.Address.AbsolutePath);
        var rows = Db("SELECT Unit_Price, Carriage, Other, Notes, Lead_Time_Days, Finished, DTQ FROM PurchaseEnquiryLines WHERE PE_ID = 501 ORDER BY PE_Line_ID, Qty");
        // Rows sort by line then Qty; decimals come back as double and integers as long, hence
        // 3.25 and 14L.
        Assert.Equal(new object[] { 3.25, 5.0, 1.5, "Tooling extra", 14L, 0L, 0L }, rows[0]);
        Assert.Equal(new object[] { 0.0, 5.0, 1.5, "Tooling extra", 14L, 0L, 0L }, rows[1]);
        // [5..] keeps only Finished and DTQ, which rows 2 and 3 keep from the seed.
        Assert.Equal(new object[] { 1L, 0L }, rows[2][5..]);
        Assert.Equal(new object[] { 0L, 1L }, rows[3][5..]);

        await b.Open("/suppliers/PurchaseEnquiryReturnDetails.aspx?PEID=501");
        // submit finishes the enquiry: every line gets Finished = 1, a completion mail is sent,
        // and the reopened page is read-only with cbFinished disabled.
        await b.Click("submit");
        Assert.All(Db("SELECT Finished FROM PurchaseEnquiryLines WHERE PE_ID = 501"), r => Assert.Equal(1L, r[0]));
        // Read at once with Mail.All, without Find's polling.
        Assert.Contains(Mail.All(), m => m.Subject == "Purchase Enquiry Update Alert: PE- 501 - Steel Supplies Ltd" && m.HtmlBody.Contains("has now been completed"));
        await b.Open("/suppliers/PurchaseEnquiryReturnDetails.aspx?PEID=501");
        Assert.True(C(b, "txtPrice", 0).HasAttribute("readonly"));
        Assert.True(C(b, "txtNotes", 1).HasAttribute("readonly"));
        Assert.True(C(b, "cbFinished", 0).HasAttribute("disabled"));
    }

    [Fact]
    public async Task AnEnquiryIsSubmittedFromItsLink()
    {
        var b = await new Browser().Open("/suppliers/PurchaseEnquiryReturnDetailsDirect.aspx?PEID=502&CID=3");
        // Button2 on the direct-link page submits with row 0's price set, with no log-in.
        await b.Click("Button2", (N(b, "txtPrice", 0), "2.75"));
        Assert.Equal("/suppliers/SubmissionDone.aspx", b.Address.AbsolutePath);
        // The new price lands on the line with Qty 10.
        Assert.Equal(2.75, Db("SELECT Unit_Price FROM PurchaseEnquiryLines WHERE PE_ID = 502 AND Qty = 10")[0][0]);
        Assert.All(Db("SELECT Finished FROM PurchaseEnquiryLines WHERE PE_ID = 502"), r => Assert.Equal(1L, r[0]));
        Assert.Contains(Mail.All(), m => m.Subject == "Purchase Enquiry Update Alert: PE- 502 - Steel Supplies Ltd" && m.HtmlBody.Contains("has now been completed"));
    }
}
