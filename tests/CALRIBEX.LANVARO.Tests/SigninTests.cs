/*
 * These tests drive a site through its install wizard and sign-in pages, using a Browser that
 * keeps cookies and posts each WebForms page back with the fields it read from that page.
 * InstallTests starts its own uninstalled Site and walks the wizard through several cases in
 * order: rejected input, an unreachable database, a stores.xml that cannot be written, a
 * successful install, a database that already exists, and a restart. SigninTests share the one
 * installed site of the "site" collection. A test that changes the admin password therefore sets
 * it back to InstalledSite.Password, because the other tests sign in with it.
 */
using System.IO;
using System.Linq;
using System.Net;
using System.Text.RegularExpressions;
using Xunit;

namespace CALRIBEX.LANVARO.Tests
{
    public class InstallTests
    {
        [Fact]
        public void WizardInstallsTheStoreAndTheAdministratorOnANewSite()
        {
            // A new Site has an empty App_Data, so the wizard has not run yet and sign-in must
            // redirect to it.
            using (var site = new Site())
            using (var browser = site.NewClient())
            {
                var toWizard = browser.Get("signin");
                Assert.Equal(HttpStatusCode.Found, toWizard.StatusCode);
                Assert.EndsWith("/administration/install", toWizard.Headers.Location.ToString());

                var page = Browser.Text(browser.Get("administration/install"));
                // An empty user name keeps the wizard on its first step and marks that field
                // invalid. The regex accepts the name and class attributes in either order.
                var stays = Browser.Text(browser.PostBack("administration/install", page, "ctlNext", false, "ctlUserName", "", "ctlPassword", "Secret123", "ctlEmail", "a@example.org"));
                Assert.Matches("<input[^>]*name=\"ctlUserName\"[^>]*class=\"invalid\"|<input[^>]*class=\"invalid\"[^>]*name=\"ctlUserName\"", stays);

                // Valid values move on to the database step. The result is kept in page so that
                // the next postback carries that step's hidden fields.
                page = Browser.Text(browser.PostBack("administration/install", page, "ctlNext", false, "ctlUserName", "admin", "ctlPassword", "Secret123", "ctlEmail", "a@example.org"));
                var refused = Browser.Text(browser.PostBack("administration/install", page, "ctlNext2", false,
                    "ctlDBServer", "db.example.org", "ctlDBDatabaseName", "lanvaro", "ctlDBUsername", "sa", "ctlDBPassword", "pw"));
                Assert.Contains("Cannot connect to the database server.", refused);
                Assert.Contains("value=\"Database password\"", refused);

                // A directory placed where stores.xml should be written makes the final step fail.
                // The error names the file, and the submit button is shown again so the step can
                // be retried. The directory is deleted afterwards so the next attempt can write
                // the file.
                var stores = Path.Combine(site.Root, "App_Data", "stores.xml");
                Directory.CreateDirectory(stores);
                var failed = Browser.Text(InstalledSite.Install(browser, "lanvaro"));
                Assert.Matches("<p class=\"error\">[^<]*stores.xml[^<]*</p>", failed);
                Assert.Contains("name=\"ctlSubmit\"", failed);
                Directory.Delete(stores);

                var installed = InstalledSite.Install(browser, "lanvaro");
                // A redirect together with an Authorization cookie shows that the install also
                // signed the new administrator in.
                Assert.Equal(HttpStatusCode.Found, installed.StatusCode);
                Assert.StartsWith("bearer ", browser.Authorization);
                Assert.Equal(HttpStatusCode.OK, browser.Get("").StatusCode);

                using (var second = site.NewClient())
                {
                    var exists = Browser.Text(InstalledSite.Install(second, "lanvaro", "other"));
                    Assert.Contains("The database lanvaro already exists on server 127.0.0.1.", exists);
                }

                // After the application server restarts on the same folder, the old cookie still
                // reaches the sign-in page without being sent to the wizard. A new client can sign
                // in with the password chosen during install, which shows the install outlived the
                // process.
                site.Restart();
                Assert.Equal(HttpStatusCode.OK, browser.Get("signin").StatusCode);
                using (var again = site.NewClient())
                {
                    var signinPage = Browser.Text(again.Get("signin"));
                    Assert.Equal(HttpStatusCode.Found, again.PostBack("signin", signinPage, "btnSignin", false, "txtSigninUserName", "admin", "txtSigninPassword", "Secret123").StatusCode);
                }
            }
        }
    }

    /// <summary>
    /// xUnit builds one InstalledSite for every class in this collection and passes it to the
    /// constructor.
    /// </summary>
    [Collection("site")]
    public class SigninTests
    {
        private readonly InstalledSite _site;

        public SigninTests(InstalledSite site)
        {
            _site = site;
        }

        [Fact]
        public void SigninFailsOnAWrongPasswordAndReturnsToTheAskedPageOnTheRightOne()
        {
            using (var browser = _site.Site.NewClient())
            {
                var page = Browser.Text(browser.Get("signin?returnUrl=%2fwork.htm"));
                // A wrong password shows the error and sets no Authorization cookie.
                var failed = Browser.Text(browser.PostBack("signin?returnUrl=%2fwork.htm", page, "btnSignin", false, "txtSigninUserName", "admin", "txtSigninPassword", "wrong"));
                Assert.Contains("The user name or password is incorrect.", failed);
                Assert.Null(browser.Authorization);

                // The same first page is posted again. The cookie is URL-encoded, so it is decoded
                // before its scheme is checked.
                var signedIn = browser.PostBack("signin?returnUrl=%2fwork.htm", page, "btnSignin", false, "txtSigninUserName", "admin", "txtSigninPassword", InstalledSite.Password);
                Assert.Equal("/work.htm", signedIn.Headers.Location.OriginalString);
                Assert.StartsWith("Bearer ", WebUtility.UrlDecode(browser.Authorization));
                Assert.Contains("Preloader.load", Browser.Text(browser.Get("work.htm")));

                // A returnUrl that points to another host is not followed. The redirect goes to
                // the root of this site instead.
                var external = browser.PostBack("signin?returnUrl=http%3a%2f%2fexample.org%2f", page, "btnSignin", false, "txtSigninUserName", "admin", "txtSigninPassword", InstalledSite.Password);
                Assert.EndsWith("127.0.0.1:" + _site.Site.Port + "/", external.Headers.Location.ToString());
            }
        }

        [Fact]
        public void ResetMailsANewPasswordThatMustBeChangedWithinTheRules()
        {
            using (var browser = _site.Site.NewClient())
            {
                var page = Browser.Text(browser.Get("signin"));
                // The forgot-password control is a link, so isLink posts __EVENTTARGET rather than
                // a button field.
                page = Browser.Text(browser.PostBack("signin", page, "btnLoginForgotPassword", true, "txtSigninUserName", "admin"));
                Assert.Contains("Enter the name of your account.", page);
                page = Browser.Text(browser.PostBack("signin", page, "btnResetAccountReset", false, "ctlResetAccountAccountName", "admin"));
                var mail = _site.Site.Mails().Last();
                Assert.Contains("To: admin@example.org", mail);
                var password = Regex.Match(mail, "Your new password is: (\\S+)").Groups[1].Value;

                // The mailed password signs in but is already expired, so the change-password form
                // is shown.
                var change = Browser.Text(browser.PostBack("signin", page, "btnSignin", false, "txtSigninUserName", "admin", "txtSigninPassword", password));
                Assert.Contains("Your password has expired.", change);

                // A client without the first browser's cookies that posts the change form gets the
                // sign-in form back, so the change depends on the state set at sign-in.
                using (var withoutCookie = _site.Site.NewClient())
                {
                    var again = Browser.Text(withoutCookie.PostBack("signin", change, "btnChangePasswordChange", false, "ctlChangePasswordPassword1", InstalledSite.Password, "ctlChangePasswordPassword2", InstalledSite.Password));
                    Assert.Contains("name=\"txtSigninUserName\"", again);
                    Assert.DoesNotContain("Your password has expired.", again);
                }

                // "secret" fails the length and capital-letter rules and passes the small-letter
                // rule, which is rendered with an empty class.
                var weak = Browser.Text(browser.PostBack("signin", change, "btnChangePasswordChange", false, "ctlChangePasswordPassword1", "secret", "ctlChangePasswordPassword2", "secret"));
                Assert.Contains("The password does not meet the requirements.", weak);
                Assert.Contains("<li class='error'>At least 8 characters</li>", weak);
                Assert.Contains("<li class='error'>At least one capital letter</li>", weak);
                Assert.Contains("<li class=''>At least one small letter</li>", weak);

                // The password is changed back to InstalledSite.Password so later sign-ins in this
                // collection still work.
                var changed = browser.PostBack("signin", weak, "btnChangePasswordChange", false, "ctlChangePasswordPassword1", InstalledSite.Password, "ctlChangePasswordPassword2", InstalledSite.Password);
                Assert.Equal(HttpStatusCode.Found, changed.StatusCode);
                Assert.Equal(HttpStatusCode.OK, browser.Get("").StatusCode);
            }
        }

        [Fact]
        public void AnUnknownAccountCannotBeReset()
        {
            using (var browser = _site.Site.NewClient())
            {
                var page = Browser.Text(browser.Get("signin"));
                // No values are given; only the link is pressed.
                page = Browser.Text(browser.PostBack("signin", page, "btnLoginForgotPassword", true));
                Assert.Contains("The password could not be reset.", Browser.Text(browser.PostBack("signin", page, "btnResetAccountReset", false, "ctlResetAccountAccountName", "nobody")));
            }
        }
    }
}
