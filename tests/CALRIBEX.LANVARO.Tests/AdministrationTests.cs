/*
 * Checks the administration pages of the shared installed site, which the xunit "site" collection
 * fixture passes in through the constructor. The checks use three clients: one not signed in, one
 * signed in, and the one from NewRemoteClient. The remote client sees no install link and has to
 * enter a four-digit passcode that the site mails, which the tests read back through Site.Mails().
 * All tests share the site's state: the update test rewrites stores.xml and then returns it to the
 * running version by updating. The passcode tests count mails before and after their own requests,
 * so earlier mails don't affect them.
 */
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    [Collection("site")]
    public class AdministrationTests
    {
        private readonly InstalledSite _site;

        public AdministrationTests(InstalledSite site)
        {
            _site = site;
        }

        [Fact]
        public void IndexOffersInstallUpdateAndExecuteToThisMachine()
        {
            using (var browser = _site.Site.NewClient())
            {
                var page = Browser.Text(browser.Get("administration/"));
                Assert.Contains("2.1.14.0", page);
                Assert.Contains($"href=\"http://127.0.0.1:{_site.Site.Port}/administration/install\"", page);
                Assert.Contains($"href=\"http://127.0.0.1:{_site.Site.Port}/administration/update\"", page);
                Assert.Contains($"href=\"http://127.0.0.1:{_site.Site.Port}/administration/execute\"", page);
            }
            using (var remote = _site.Site.NewRemoteClient())
            {
                var page = Browser.Text(remote.Get("administration/"));
                // Only the install link is held back from the remote client; update stays listed.
                Assert.DoesNotContain("administration/install\"", page);
                Assert.Contains("administration/update\"", page);
            }
        }

        [Fact]
        public void DatabaseUpdateShowsTheStoreAndReturnsToTheIndex()
        {
            var stores = System.IO.Path.Combine(_site.Site.Root, "App_Data", "stores.xml");
            System.IO.File.WriteAllText(stores, System.IO.File.ReadAllText(stores).Replace("<Version>2.1.14.0</Version>", "<Version>2.0.0.0</Version>"));
            using (var browser = _site.Site.NewClient())
            {
                var page = Browser.Text(browser.Get("administration/update"));
                Assert.Contains("<td>Server</td><td>127.0.0.1</td>", page);
                Assert.Contains("<td>Database</td><td>lanvaro</td>", page);
                Assert.Contains("<td>Current version</td><td>2.0.0.0</td>", page);
                Assert.Contains("<td>New version</td><td>2.1.14.0</td>", page);
                var updated = browser.PostBack("administration/update", page, "ctlUpdate");
                // A successful update answers with a 302 redirect to the index, not with a page.
                Assert.Equal(HttpStatusCode.Found, updated.StatusCode);
                Assert.EndsWith("/administration/", updated.Headers.Location.ToString());
                Assert.Contains("<td>Current version</td><td>2.1.14.0</td>", Browser.Text(browser.Get("administration/update")));
            }
        }

        [Fact]
        public void ExecutingPackagesAppliesThemAndReportsAFailureWithoutKeepingIt()
        {
            using (var browser = _site.SignIn())
            {
                var page = Browser.Text(browser.Get("administration/execute"));
                Assert.Contains(">SamplePeople</label>", page);
                Assert.Contains(">BrokenImport</label>", page);

                // The package at index 1 is the one expected to fail; the page shows its error,
                // prefixed with its name.
                var failed = Browser.Text(InstalledSite.ApplyPackage(browser, 1));
                Assert.Contains("<div>ApplicationModel.BrokenImport: The import file is missing.</div>", failed);
                // The fixed id ending in dead must give no context naming Ghost, which the test
                // takes to mean that nothing of the failed package stayed in the store.
                var ghost = Browser.Text(browser.Call("profileservice", "GetContext", "{\"path\":\"Person.00000000-0000-0000-0000-00000000dead\"}"));
                Assert.DoesNotContain("Ghost", ghost);

                // The working package ends in a redirect rather than an error page.
                var applied = InstalledSite.ApplyPackage(browser, 0);
                Assert.Equal(HttpStatusCode.Found, applied.StatusCode);
            }
        }

        [Fact]
        public void ACallerFromAnotherMachineMustEnterTheMailedPasscode()
        {
            using (var remote = _site.Site.NewRemoteClient())
            {
                // Counted before the GET, because that GET is what mails the code.
                var before = _site.Site.Mails().Count();
                var page = Browser.Text(remote.Get("administration/update"));
                Assert.Contains("A code has been sent to the administrator.", page);
                Assert.DoesNotContain("ctlUpdate", page);
                var mails = _site.Site.Mails().ToList();
                Assert.Equal(before + 1, mails.Count);
                // The mail names the site address and a four-digit code; group 1 holds the digits.
                var code = Regex.Match(mails.Last(), "Your passcode for http://127.0.0.1:\\d+/ is (\\d{4})\\.").Groups[1].Value;
                // Picks a code that surely differs from the real one: if the mailed code is 1000,
                // 1001 is sent, otherwise 1000.
                var wrong = code == "1000" ? "1001" : "1000";

                // Each digit goes into its own field, Authentication1$ctlValue1 to 4; for the code
                // 4821 these get 4, 8, 2 and 1.
                page = Browser.Text(remote.PostBack("administration/update", page, "x", false, "Authentication1$ctlValue1", wrong.Substring(0, 1), "Authentication1$ctlValue2", wrong.Substring(1, 1), "Authentication1$ctlValue3", wrong.Substring(2, 1), "Authentication1$ctlValue4", wrong.Substring(3, 1)));
                Assert.Contains("The code is not valid.", page);

                // The right code still works after one wrong try, and the update page replaces the
                // prompt.
                page = Browser.Text(remote.PostBack("administration/update", page, "x", false, "Authentication1$ctlValue1", code.Substring(0, 1), "Authentication1$ctlValue2", code.Substring(1, 1), "Authentication1$ctlValue3", code.Substring(2, 1), "Authentication1$ctlValue4", code.Substring(3, 1)));
                Assert.Contains("<td>Database</td><td>lanvaro</td>", page);
                Assert.DoesNotContain("Enter the passcode", page);
            }
        }

        [Fact]
        public void MoreThanThreeWrongPasscodesSendANewOne()
        {
            using (var remote = _site.Site.NewRemoteClient())
            {
                var first = Browser.Text(remote.Get("administration/execute"));
                var page = first;
                // Counted after the GET, so the code that this GET mails stays outside the count.
                var sent = _site.Site.Mails().Count();
                // Each guess posts the first page again: the count of failures is not in the page.
                for (int attempt = 1; attempt <= 4; attempt++)
                {
                    page = Browser.Text(remote.PostBack("administration/execute", first, "x", false, "Authentication1$ctlValue1", "0", "Authentication1$ctlValue2", "0", "Authentication1$ctlValue3", "0", "Authentication1$ctlValue4", "0"));
                    // Attempts 1 to 3 send nothing; the fourth wrong code makes the count one
                    // higher.
                    Assert.Equal(sent + (attempt > 3 ? 1 : 0), _site.Site.Mails().Count());
                }
                Assert.Contains("A code has been sent to the administrator.", page);
            }
        }
    }
}
