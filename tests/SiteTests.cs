/*
 * Smoke test: the home page returns 200 and carries the navigation's contact link.
 */
using Xunit;

namespace Site.Tests;

public class SiteTests
{
    [Fact]
    public async Task HomePageOpensThroughTheMasterPage()
    {
        var b = await new Browser().Open("/Default.aspx");
        Assert.Equal(System.Net.HttpStatusCode.OK, b.Response.StatusCode);
        Assert.NotNull(b.Page.QuerySelector("nav a[href='/Contact.aspx']"));
    }
}
