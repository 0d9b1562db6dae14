/*
 * Checks the HTML shell and the themed stylesheet that the site serves. Anonymous requests for a
 * page are redirected to sign-in with the page as the return URL, while the stylesheet answers
 * them with 401. A signed-in caller gets the shell, its script proxy, and a stylesheet with the
 * configured colours filled in.
 */
using System.Net;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    [Collection("site")]
    public class ShellTests
    {
        private readonly InstalledSite _site;

        public ShellTests(InstalledSite site)
        {
            _site = site;
        }

        [Fact]
        public void ShellPageIsServedToASignedInCallerAndRedirectsOthersToSignIn()
        {
            using (var anonymous = _site.Site.NewClient())
            {
                // Any page path is redirected with 302 to /signin, with the requested path
                // URL-encoded in returnUrl using lowercase %2f.
                var redirect = anonymous.Get("some/page.htm");
                Assert.Equal(HttpStatusCode.Found, redirect.StatusCode);
                Assert.Equal("/signin?returnUrl=%2fsome%2fpage.htm", redirect.Headers.Location.OriginalString);
            }
            using (var browser = _site.SignIn())
            {
                // The empty path serves the shell page as text/html.
                var response = browser.Get("");
                var page = Browser.Text(response);
                Assert.Equal("text/html", response.Content.Headers.ContentType.MediaType);
                Assert.StartsWith("<!DOCTYPE HTML PUBLIC \"-//W3C//DTD HTML 4.01//EN\" \"http://www.w3.org/TR/html4/strict.dtd\">", page);
                Assert.Contains("<title>LANVARO</title>", page);
                Assert.Contains("href=\"/Resources/CALRIBEX.LANVARO/favicon.ico\"", page);
                Assert.Contains("href=\"/Resources/CALRIBEX.LANVARO/App_Themes/Default/lanvaro.css\"", page);
                Assert.Contains("var Preloader", page);
                // The shell preloads exactly these four sources, in this order, including the
                // ProfileService proxy.
                Assert.Contains("Preloader.load(['/assets/javascript', '/Service/ProfileService.svc/jsdebug', '/assets/model', '/assets/configuration']);", page);
                // The proxy is served as JavaScript from the jsdebug path; each service operation
                // becomes a function taking its arguments plus success and failure callbacks.
                var proxy = browser.Get("Service/ProfileService.svc/jsdebug");
                Assert.Equal("text/javascript", proxy.Content.Headers.ContentType.MediaType);
                Assert.Contains("    SetOutputColumns: function (path, outputColumns, onSuccess, onFailure) {\n        ProfileService._invoke('SetOutputColumns', { path: path, outputColumns: outputColumns }, onSuccess, onFailure);", Browser.Text(proxy));
                Assert.Contains("<meta name=\"google\" content=\"notranslate\" />", page);
                // Other .htm paths serve the shell too.
                Assert.Equal(HttpStatusCode.OK, browser.Get("any/other.htm").StatusCode);
            }
        }

        [Fact]
        public void ThemeStylesheetCarriesTheConfiguredColours()
        {
            using (var anonymous = _site.Site.NewClient())
            {
                Assert.Equal(HttpStatusCode.Unauthorized, anonymous.Get("Resources/CALRIBEX.LANVARO/App_Themes/Default/lanvaro.css").StatusCode);
            }
            using (var browser = _site.SignIn())
            {
                // The path is requested in lower case, so resource paths match regardless of case.
                var response = browser.Get("resources/calribex.lanvaro/app_themes/default/lanvaro.css");
                var css = Browser.Text(response);
                Assert.Equal("text/css", response.Content.Headers.ContentType.MediaType);
                Assert.Contains("color: #222222;", css);
                Assert.Contains("background-color: #ffffff;", css);
                // The #185893 checked below equals this colour with each channel multiplied by 0.8
                // and truncated: 30 to 24, 111 to 88, 184 to 147.
                Assert.Contains("color: #1e6fb8;", css);
                // $ui-color(-20) darkens by a fifth, $ui-accent-color(40) lightens by two fifths.
                Assert.Contains("color: #185893;", css);
                Assert.Contains("background-color: #f7c370;", css);
                // No $ may remain, so every theme variable and colour function must have been
                // replaced.
                Assert.DoesNotContain("$", css);
            }
        }
    }
}
