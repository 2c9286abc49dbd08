/*
 * Exercises the public pages, each with a new Browser so no session or form state carries over,
 * and checks effects outside the site: mails in the maildir read by Mail and rows in the SQLite
 * files read by Data. Headings joins every h2 with "|", so one comparison checks both which items
 * show and their order. The contact tests post the same form and differ only in whether a
 * reCAPTCHA token is added. Survey and booking tests move page by page, since each Click posts the
 * form of the page just loaded.
 */
using System.Text.RegularExpressions;
using Xunit;

namespace Site.Tests;

// The public pages, the survey and the shop-floor booking.
public class PublicTests
{
    /// <summary>
    /// Empty string when the page has no h2.
    /// </summary>
    static string Headings(Browser b) => string.Join("|", b.Page.QuerySelectorAll("h2").Select(h => h.TextContent.Trim()));

    [Fact]
    public async Task HomePageShowsLiveNewsOnlyNewestFirst()
    {
        var b = await new Browser().Open("/Default.aspx");
        // Only live items show, newest first, so "News second" must come before "News first".
        Assert.Equal("News second|News first", Headings(b));
    }

    [Fact]
    public async Task JobsPageShowsLiveJobPosts()
    {
        var b = await new Browser().Open("/JobsAndCareers.aspx");
        Assert.Equal("Job second: Inspector|Job first: CNC Setter", Headings(b));
    }

    [Fact]
    public async Task InformationPagesOpenFromTheNavigation()
    {
        var b = await new Browser().Open("/Default.aspx");
        // Hrefs of the home page's navigation; each information page must be linked there with a
        // site-rooted href.
        var links = b.Page.QuerySelectorAll("nav a").Select(a => a.GetAttribute("href")).ToList();
        foreach (var page in new[] { "About", "CNCMachining", "CompanyHistory", "OurPhilosophy", "TheOrganisation", "PromotionalVideo",
            "QuestionsAndAnswers", "InspectionFacilities", "MachinesAndCapabilities", "TermsAndConditionsSales", "TermsAndConditionsPurchase" })
        {
            Assert.Contains("/" + page + ".aspx", links);
            var p = await new Browser().Open("/" + page + ".aspx");
            // Each page must return 200 and carry both the navigation's contact link and an h1.
            Assert.Equal(System.Net.HttpStatusCode.OK, p.Response.StatusCode);
            Assert.NotNull(p.Page.QuerySelector("nav a[href='/Contact.aspx']"));
            Assert.NotNull(p.Page.QuerySelector("h1"));
        }
    }

    /// <summary>
    /// who goes into the name field so the resulting mail can be found by subject.
    /// </summary>
    static (string, string)[] Message(string who) =>
        new[] { ("name", who), ("emailad", "someone@example.org"), ("tel", "01234 567890"), ("message", "Please call me back.") };

    [Fact]
    public async Task ContactMailsTheMessageWithAToken()
    {
        // A new GUID in the name keeps this run's mail apart from those of earlier runs in the
        // maildir.
        string who = "Tester " + Guid.NewGuid().ToString("N");
        var b = await new Browser().Open("/Contact.aspx");
        // what the widget's script does in a browser: put the token that it was issued into g-recaptcha-response
        var recap = b.Control("recap2");
        // Fetches the script named by the widget's src and pulls the token out of its value =
        // '...' assignment.
        string script = await new HttpClient().GetStringAsync(recap.QuerySelector("script").GetAttribute("src"));
        var field = b.Page.CreateElement("textarea");
        field.SetAttribute("name", "g-recaptcha-response");
        field.TextContent = Regex.Match(script, "value = '([^']+)'").Groups[1].Value;
        // Added inside the form, so Click posts the token together with the typed fields.
        recap.QuerySelector(".g-recaptcha").AppendChild(field);
        await b.Click("btnSend", Message(who));
        // Success is reported on the send button's own caption.
        Assert.Equal("Message sent.", b.Control("btnSend").GetAttribute("value"));
        // Find polls 50 times, 100 ms apart, about five seconds in all, and returns null if
        // nothing arrives.
        var mail = Mail.Find("Website Message: " + who);
        Assert.Equal("enquiries@briravanengineering.example", mail.To.Mailboxes.Single().Address);
        Assert.Contains("Please call me back.", mail.HtmlBody);
    }

    [Fact]
    public async Task ContactRefusesWithoutAToken()
    {
        string who = "Tester " + Guid.NewGuid().ToString("N");
        var b = await new Browser().Open("/Contact.aspx");
        // No token field is added, so the post carries no g-recaptcha-response.
        await b.Click("btnSend", Message(who));
        Assert.Equal("Sorry, reCAPTCHA failed! Please try again!", b.Control("btnSend").GetAttribute("value"));
        // Read at once without waiting; the unique name means any mail from this attempt would
        // match.
        Assert.DoesNotContain(Mail.All(), m => m.Subject.Contains(who));
    }

    [Fact]
    public async Task SurveyFromStartToEnd()
    {
        // A new company id per run keeps its answers apart from earlier runs in Survey_DB.
        string id = Guid.NewGuid().ToString("N"), db = Data.SqlDatabase("Survey_DB");
        string page1 = "/RunSurvey.aspx?Survey=1&Page=1&companyID=" + id + "&companyName=TestCo";
        var b = await new Browser().Open("/StartSurvey.aspx?Survey=1&companyID=" + id + "&companyName=TestCo");
        Assert.Contains("Customer Satisfaction Survey", b.Html);
        await b.Click("btnNext");
        Assert.Contains("Quality of Work", b.Html);
        Assert.Contains("3. How do you rate our handling of concessions?", b.Html);
        Assert.Null(b.Control("errorLabel"));
        // Each pair names a question's radio group and the value of the chosen button; leaving Q3
        // out keeps page 1 open with errorLabel shown.
        await b.Click("btnNext", ("Q1", "Q1R4"), ("Q2", "Q2R3"));
        Assert.NotNull(b.Control("errorLabel"));
        await b.Click("btnNext", ("Q1", "Q1R4"), ("Q2", "Q2R3"), ("Q3", "Q3R2"));
        Assert.Contains("Delivery and Service", b.Html);
        // the same page answered again the same day replaces its answers
        await b.Open(page1);
        // These answers replace the first ones for page 1, so only 1, 2 and 3 remain stored for
        // it.
        await b.Click("btnNext", ("Q1", "Q1R1"), ("Q2", "Q2R2"), ("Q3", "Q3R3"));
        await b.Click("btnNext", ("Q1", "Q1R4"), ("Q2", "Q2R3"), ("Q3", "Q3R2"));
        Assert.Contains("/EndSurvey.aspx", b.Address.PathAndQuery);
        await b.Click("btnNext", ("txtComment", "Good work " + id));
        Assert.Equal("Answers Posted", b.Control("btnNext").GetAttribute("value"));

        var answers = Data.Query(db, "SELECT page, question_no, answer FROM tblAnswers WHERE company_id = $id ORDER BY page, question_no", ("$id", id));
        // Each row concatenates page, question and answer, e.g. 214 is page 2, question 1, answer
        // 4 from Q1R4.
        Assert.Equal("111 122 133 214 223 232", string.Join(" ", answers.Select(r => string.Concat(r))));
        Assert.Equal("Good work " + id, Data.Query(db, "SELECT comment FROM tblComments WHERE company_id = $id", ("$id", id)).Single()[0]);
        var mail = Mail.Find("SURVEY COMPLETED! From " + id);
        Assert.NotNull(mail);
        Assert.Contains(mail.To.Mailboxes, m => m.Address == "quality@briravanengineering.example");
        // The mail pairs each question's text with its answer as a word in adjacent table cells.
        Assert.Contains("How do you rate the quality of our machined parts?</td><td>Poor</td>", mail.HtmlBody);
        Assert.Contains("How do you rate our delivery on time?</td><td>Excellent</td>", mail.HtmlBody);
        Assert.Contains("Good work " + id, mail.HtmlBody);
    }

    [Fact]
    public async Task SurveyKeepsTheCompanyNameAndShowsNoInternals()
    {
        var b = await new Browser().Open("/StartSurvey.aspx");
        await b.Click("btnNext");
        // Without Survey in the query the page still returns 200 with a message rather than an
        // error page.
        Assert.Equal(System.Net.HttpStatusCode.OK, b.Response.StatusCode);
        Assert.Contains("No Survey Selected!", b.Html);

        string id = Guid.NewGuid().ToString("N");
        // Escaped so & and # reach the site as part of companyName; the stored name must match it
        // unchanged.
        await b.Open("/StartSurvey.aspx?Survey=1&companyID=" + id + "&companyName=" + Uri.EscapeDataString("Smith & Sons #1"));
        await b.Click("btnNext");
        await b.Click("btnNext", ("Q1", "Q1R4"), ("Q2", "Q2R3"), ("Q3", "Q3R2"));
        var names = Data.Query(Data.SqlDatabase("Survey_DB"), "SELECT DISTINCT company_name FROM tblAnswers WHERE company_id = $id", ("$id", id));
        Assert.Equal("Smith & Sons #1", Assert.Single(names)[0]);

        // Page=9 must give the restart message and no SQL text in the response.
        await b.Open("/RunSurvey.aspx?Survey=1&Page=9&companyID=" + id + "&companyName=x");
        Assert.Contains("Error! Please start again!", b.Html);
        Assert.DoesNotContain("SELECT", b.Html);
    }

    /// <summary>
    /// pid=7 is the same value the booking test filters on as Entered_By = 7.
    /// </summary>
    const string WorkCentres = "/Apps/NonProductiveInputAddNotes.aspx?button=1001&pid=7";

    [Fact]
    public async Task ShopFloorShowsAvailableDirectWorkCentres()
    {
        var b = await new Browser().Open(WorkCentres);
        // Takes the text after wc= in each href, so every anchor on the page must carry wc=.
        var wcs = b.Page.QuerySelectorAll("a").Select(a => a.GetAttribute("href").Split("wc=")[1]);
        Assert.Equal(new[] { "CNC1", "CNC2" }, wcs);
    }

    [Fact]
    public async Task ShopFloorBookingClosesTheOpenEntryAndBooksTheNewOne()
    {
        string db = Data.SqlDatabase("BriravanEngineering");
        const string open = "SELECT SFDC_ID, PRO_Routing_ID, PRO_ID, Stage, Stage_Description, Work_Centre, Hourly_Pay_Rate, Hourly_Cost_Rate, "
            + "Hourly_Charge_Rate, Work_Centre_Hourly_Rate FROM tblSFDCEntries WHERE Entered_By = 7 AND End_Time IS NULL";
        // Open entries before booking; at least one must exist so its closing can be seen.
        var before = Data.Query(db, open);
        Assert.NotEmpty(before);
        var b = await new Browser().Open(WorkCentres);
        // Resolves the CNC1 link against the current address; following it redirects back to the
        // input page for pid 7.
        await b.Open(new Uri(b.Address, b.Page.QuerySelector("a[href$='wc=CNC1']").GetAttribute("href")).ToString());
        Assert.Equal("/Apps/NonProductiveInput.aspx?pid=7", b.Address.PathAndQuery);
        var now = Assert.Single(Data.Query(db, open));
        // The remaining open entry has a new SFDC_ID, so the earlier open ones were closed.
        Assert.DoesNotContain(before, r => r[0].Equals(now[0]));
        // Checks every column after the id in one string: routing, order, stage 0, Set up, CNC1
        // and the four rates.
        Assert.Equal("501 1001 0 Set up CNC1 12.75 14.25 55 50", string.Join(" ", now.Skip(1)));
    }
}
