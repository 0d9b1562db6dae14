/*
 * Runs the sign-in page as one form that switches between five panels: sign-in, sign-in failed,
 * account reset, reset failed and password change. Each Show method sets which placeholders are
 * visible, so the view follows whichever Show method ran last in a request. A successful sign-in
 * stores the access token in an Authorization cookie. It then either redirects or, when the
 * password has expired, shows the change panel, which sends that cookie's token back to change the
 * password. ShowLogin clears the cookie whenever the sign-in panel appears. The
 * password-requirements repeater is bound from configuration, and rules are marked when a change
 * is refused.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Security;
using CALRIBEX.ASF.Security.OAuth2.Provider.Authorization;
using CALRIBEX.LANVARO.Config;
using CALRIBEX.LANVARO.Resource;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

namespace CALRIBEX.LANVARO.Pages
{
    public partial class Signin : System.Web.UI.Page
    {
        /// <summary>
        /// Builds one row per configured password requirement, in configuration order. With null
        /// issues every row is valid. Otherwise a row is invalid when any issue has the
        /// requirement's Name. For example, rules A and B with issues containing only B give A
        /// valid and B invalid.
        /// </summary>
        private List<PasswordRequirement> GetRequirements(IEnumerable<PasswordIssue> issues)
        {
            var requirements = new List<PasswordRequirement>();

            foreach (var requirement in CALRIBEX.ASF.Application.Configuration.Security.PasswordRequirements)
            {
                var row = new PasswordRequirement();
                row.Description = requirement.Description;
                row.ErrorDescription = requirement.ErrorDescription;

                if (issues == null)
                {
                    row.IsValid = true;
                }
                else
                {
                    row.IsValid = issues.Where(i => i.Name == requirement.Name).Count() == 0;
                }

                requirements.Add(row);
            }

            return requirements;
        }

        protected override void OnInit(EventArgs e)
        {
            // Until the application is configured, every request goes to the install page.
            // Redirect(url) ends the response, and the return skips the rest of OnInit.
            if (!CALRIBEX.ASF.Application.IsConfigured)
            {
                string url = CALRIBEX.ASF.Application.GetUrl("administration/install");
                System.Web.HttpContext.Current.Response.Redirect(url);
                return;
            }

            ctlAdminLink.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("administration/");
            // The administration link shows only for requests from the local machine.
            phManageLANVARO.Visible = Request.IsLocal;

            ctlVersion.Text = CALRIBEX.ASF.Application.Version.ToString();

            // Handlers are attached during init on every request, so the postback events raised
            // later in the page lifecycle reach them.
            btnSignin.Click += new EventHandler(btnSignin_Click);
            btnLoginForgotPassword.Click += new EventHandler(btnLoginForgotPassword_Click);
            btnResetSigninUnderADifferentAccount.Click += new EventHandler(btnResetSigninUnderADifferentAccount_Click);
            btnLoginFailedResetAccount.Click += new EventHandler(btnLoginFailedResetAccount_Click);
            btnLoginFailedTryAgain.Click += new EventHandler(btnLoginFailedTryAgain_Click);
            btnResetAccountReset.Click += new EventHandler(btnResetAccountReset_Click);
            btnResetPasswordFailedTryAgain.Click += new EventHandler(btnResetPasswordFailedTryAgain_Click);
            btnResetPasswordFailedLoginUnderADifferentAccount.Click += new EventHandler(btnResetPasswordFailedLoginUnderADifferentAccount_Click);
            btnChangePasswordChange.Click += new EventHandler(btnChangePasswordChange_Click);
            btnChangePasswordSigninUnderADifferentAccount.Click += new EventHandler(btnChangePasswordSigninUnderADifferentAccount_Click);

            ctlPasswordDoesNotMeetRequirements.Text = SigninTranslations.PasswordDoesNotMeetRequirements;

            base.OnInit(e);

            ctlWarning.Text = SigninTranslations.ConnectionNotSecure;
            ctlLoginForgotPassword.Text = SigninTranslations.ForgotPassword;
            btnLoginForgotPassword.Text = SigninTranslations.ClickHereToResetYourPassword;
            ctlResetLoginWithDifferentAccount.Text = SigninTranslations.SigninUnderADifferentAccount;
            btnResetSigninUnderADifferentAccount.Text = SigninTranslations.ClickHere;
            btnSignin.Text = SigninTranslations.Signin;
            ctlLoginFailedText.Text = SigninTranslations.SigninFailed;
            ctlLoginFailedForgotPassword.Text = SigninTranslations.ForgotPassword;
            btnLoginFailedResetAccount.Text = SigninTranslations.ClickHereToResetYourPassword;
            btnLoginFailedTryAgain.Text = SigninTranslations.TryAgain;
            btnResetAccountReset.Text = SigninTranslations.Reset;
            ctlResetFailedText.Text = SigninTranslations.ResetPasswordFailed;
            btnResetPasswordFailedTryAgain.Text = SigninTranslations.TryAgain;
            ctlResetFailedSigninUnderADifferentAccountText.Text = SigninTranslations.SigninUnderADifferentAccount;
            btnResetPasswordFailedLoginUnderADifferentAccount.Text = SigninTranslations.ClickHere;
            ctlPasswordExpiredIntroText.Text = SigninTranslations.PasswordExpiredIntroText;
            btnChangePasswordChange.Text = SigninTranslations.Change;
            ctlTitle.Text = SigninTranslations.ChangePassword;
            ctlChangePasswordPassword1.Attributes["placeholder"] = SigninTranslations.NewPassword;
            // An empty value renders the autofocus attribute with no content, which browsers treat
            // as present.
            ctlChangePasswordPassword1.Attributes["autofocus"] = "";
            ctlChangePasswordPassword2.Attributes["placeholder"] = SigninTranslations.NewPasswordAgain;
            ctlChangePasswordSigninUnderADifferentAccount.Text = SigninTranslations.SigninUnderADifferentAccount;
            btnChangePasswordSigninUnderADifferentAccount.Text = SigninTranslations.ClickHere;
            ctlPasswordsNotMatch.Text = SigninTranslations.PasswordsDoNotMatch;
            ctlResetAccountText.Text = SigninTranslations.ResetAccountHelpText;
            Page.Title = string.Format("LANVARO - {0}", SigninTranslations.Signin);

            // Bound on every request with no issues, so each rule is listed unmarked.
            // ShowChangePasswordFailed rebinds it with the reported issues.
            ctlRequirements.DataSource = GetRequirements(null);
            ctlRequirements.DataBind();

            if (!Page.IsPostBack)
            {
                // On the first request a uid query value prefills the user name. ShowLogin, which
                // runs later from Page_Load, then moves autofocus to the password box because the
                // name is no longer empty.
                if (!string.IsNullOrEmpty(Request.QueryString["uid"]))
                {
                    txtSigninUserName.Text = Request.QueryString["uid"];
                }
            }
        }

        /// <summary>
        /// Takes a bound PasswordRequirement row and returns "error" for a rule that failed, or an
        /// empty string otherwise.
        /// </summary>
        public string GetRequirementCss(object datasource)
        {
            if (!(datasource as PasswordRequirement).IsValid)
            {
                return "error";
            }

            return "";
        }

        void btnChangePasswordSigninUnderADifferentAccount_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        void btnChangePasswordChange_Click(object sender, EventArgs e)
        {
            // The two entries must match exactly before anything is sent. A mismatch only shows
            // the warning.
            if (ctlChangePasswordPassword1.Text == ctlChangePasswordPassword2.Text)
            {
                ctlPasswordsDoNotMatch.Visible = false;

                try
                {
                    var password = ctlChangePasswordPassword1.Text;
                    // The bearer cookie set at sign-in identifies the account; without that cookie,
                    // or with an expired token, the change is refused and the sign-in view shown.
                    AuthenticationManager.ChangePasswordByToken(new RawToken(Request.Cookies["Authorization"]?.Value), password);

                    // A successful change goes to the application root.
                    Response.Redirect(CALRIBEX.ASF.Application.GetUrl(""));
                }
                catch (PasswordNotStrongException ex)
                {
                    // A strength failure rebinds the requirements list so each broken rule is
                    // marked.
                    ShowChangePasswordFailed(ex.Issues);
                }
                catch (NotAuthorizedException)
                {
                    // A refused token returns to the sign-in panel, and showing that panel also
                    // clears the cookie.
                    ShowLogin();
                }
            }
            else
            {
                ctlPasswordsDoNotMatch.Visible = true;
            }
        }

        void btnResetPasswordFailedLoginUnderADifferentAccount_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        void btnResetPasswordFailedTryAgain_Click(object sender, EventArgs e)
        {
            ShowResetPassword();
        }

        void btnResetAccountReset_Click(object sender, EventArgs e)
        {
            try
            {
                // On success the account name moves into the sign-in box and the reset box is
                // cleared. ShowLogin then puts focus on the password field.
                AuthenticationManager.Reset(ctlResetAccountAccountName.Text);
                txtSigninUserName.Text = ctlResetAccountAccountName.Text;
                ctlResetAccountAccountName.Text = "";
                ShowLogin();
            }
            catch(Exception)
            {
                // Any failure, whatever its type, rolls back the entity store and shows the
                // reset-failed panel.
                EntityStore.Rollback();
                ShowResetPasswordFailed();
            }
        }

        void btnLoginFailedTryAgain_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        void btnLoginFailedResetAccount_Click(object sender, EventArgs e)
        {
            ShowResetPassword();
        }

        void btnResetSigninUnderADifferentAccount_Click(object sender, EventArgs e)
        {
            ShowLogin();
        }

        void btnLoginForgotPassword_Click(object sender, EventArgs e)
        {
            // The typed user name carries over to the reset form. ShowResetPassword adds autofocus
            // to that box only when it is empty.
            ctlResetAccountAccountName.Text = txtSigninUserName.Text;
            ShowResetPassword();
        }

        void btnSignin_Click(object sender, EventArgs e)
        {
            try
            {
                // A null token, or one with an empty AccessToken, counts as a failed sign-in. So
                // do NotAuthorizedException and any other exception, and the last of these is also
                // traced.
                var token = AuthenticationManager.Authenticate(txtSigninUserName.Text, txtSigninPassword.Text);
                if (token != null && !string.IsNullOrEmpty(token.AccessToken))
                {
                    // The cookie value is "Bearer " followed by the token, and it expires
                    // ExpiresIn seconds from now in UTC. For example, an ExpiresIn of 3600 keeps
                    // it for one hour.
                    var cookie = new HttpCookie("Authorization", "Bearer " + token.AccessToken);
                    cookie.Expires = DateTime.UtcNow.AddSeconds(token.ExpiresIn);
                    Response.SetCookie(cookie);
                }
                else
                {
                    ShowLoginFailed();
                    return;
                }

                // The expiry check runs after the cookie is set, so the change panel's later
                // postback carries the token that ChangePasswordByToken needs.
                if (AuthenticationManager.IsExpired(txtSigninUserName.Text))
                {
                    ShowChangePassword();
                }
                else
                {
                    var returnUrl = Request.QueryString["returnUrl"];
                    // Only a returnUrl that IsLocalUrl accepts is followed, and anything else goes
                    // to the application root. Passing false lets the request finish without
                    // ending the response at once.
                    if (!string.IsNullOrEmpty(returnUrl) && IsLocalUrl(returnUrl))
                    {
                        Response.Redirect(returnUrl, false);
                    }
                    else
                    {
                        Response.Redirect(CALRIBEX.ASF.Application.GetUrl(""), false);
                    }
                }
            }
            catch (NotAuthorizedException)
            {
                ShowLoginFailed();
            }
            catch (Exception ex)
            {
                this.TraceError(ex);
                ShowLoginFailed();
            }
        }

        /// <summary>
        /// Accepts relative URLs, and absolute http or https URLs whose authority matches the
        /// current request's authority, ignoring case.
        /// </summary>
        private bool IsLocalUrl(string url)
        {
            // Prefixes that a browser may resolve against another host (//, /\ and \) are rejected
            // before parsing, as is any control character.
            if (url.StartsWith("//") || url.StartsWith("/\\") || url.StartsWith("\\") || url.Any(c => char.IsControl(c)))
            {
                return false;
            }

            Uri uri;
            if (!Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out uri))
            {
                return false;
            }

            // A relative URL such as /reports?id=1 resolves against the current site.
            if (!uri.IsAbsoluteUri)
            {
                return true;
            }

            return (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps)
                && string.Equals(uri.Authority, Request.Url.Authority, StringComparison.OrdinalIgnoreCase);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The insecure-connection alert shows only when the configuration asks for it and the
            // request is not over HTTPS.
            phNotSecureAlert.Visible = LANVAROConfiguration.Current.ShowWarningWhenNotSecure && !HttpContext.Current.Request.IsSecureConnection;

            // Only the first request shows the sign-in panel here. On postbacks the click handlers
            // choose which panel to show.
            if (!Page.IsPostBack)
            {
                ShowLogin();
            }            
        }

        void ShowResetPassword()
        {
            ctlResetAccountAccountName.Attributes["placeholder"] = SigninTranslations.Username;
            if (string.IsNullOrEmpty(ctlResetAccountAccountName.Text))
            {
                ctlResetAccountAccountName.Attributes["autofocus"] = "";
            }
            phChangeAccount.Visible = false;
            phLogin.Visible = false;
            phLoginFailed.Visible = false;
            phResetAccount.Visible = true;
            phResetFailed.Visible = false;
            ctlPasswordChangeError.Visible = false;
            ctlTitle.Text = SigninTranslations.ResetPassword;
        }

        void ShowChangePasswordFailed(IEnumerable<PasswordIssue> issues)
        {
            // Hides the expiry intro, because the panel now shows the error block and the marked
            // requirements instead.
            ctlPasswordExpiredIntroText.Visible = false;
            ctlResetAccountAccountName.Text = SigninTranslations.Username;
            ctlResetAccountAccountName.Attributes["defaultvalue"] = SigninTranslations.Username;
            phChangeAccount.Visible = true;
            phLogin.Visible = false;
            phLoginFailed.Visible = false;
            phResetAccount.Visible = false;
            phResetFailed.Visible = false;
            ctlPasswordChangeError.Visible = true;
            ctlRequirements.Controls.Clear();
            ctlRequirements.DataSource = GetRequirements(issues);
            ctlRequirements.DataBind();
        }
        void ShowResetPasswordFailed()
        {
            phChangeAccount.Visible = false;
            phLogin.Visible = false;
            phLoginFailed.Visible = false;
            phResetAccount.Visible = false;
            phResetFailed.Visible = true;
            ctlPasswordChangeError.Visible = false;
            ctlTitle.Text = SigninTranslations.ResetPassword;
        }

        /// <summary>
        /// Used after sign-in when the password has expired. Unlike the failed view, it leaves the
        /// intro text and the requirements as they were bound in OnInit.
        /// </summary>
        void ShowChangePassword()
        {
            phChangeAccount.Visible = true;
            phLogin.Visible = false;
            phLoginFailed.Visible = false;
            phResetAccount.Visible = false;
            phResetFailed.Visible = false;
            ctlPasswordChangeError.Visible = false;
        }

        void ShowLoginFailed()
        {
            phChangeAccount.Visible = false;
            phLogin.Visible = false;
            phLoginFailed.Visible = true;
            phResetAccount.Visible = false;
            phResetFailed.Visible = false;
        }

        void ShowLogin()
        {
            // Replacing the Authorization cookie with an empty one dated a second in the past
            // makes the browser delete it. As a result, every return to the sign-in panel signs
            // the user out.
            var cookie = new HttpCookie("Authorization", "");
            cookie.Expires = DateTime.Now.AddSeconds(-1);
            Response.SetCookie(cookie);

            phChangeAccount.Visible = false;
            phLogin.Visible = true;
            phLoginFailed.Visible = false;
            phResetAccount.Visible = false;
            phResetFailed.Visible = false;
            ctlTitle.Text = SigninTranslations.Signin;
            // Focus goes to the user name when it is empty and to the password otherwise. The
            // other box loses the attribute, so only one field carries autofocus.
            if (string.IsNullOrEmpty(txtSigninUserName.Text))
            {
                txtSigninUserName.Attributes["autofocus"] = "";
                txtSigninPassword.Attributes.Remove("autofocus");
            }
            else
            {
                txtSigninPassword.Attributes["autofocus"] = "";
                txtSigninUserName.Attributes.Remove("autofocus");
            }
            txtSigninUserName.Attributes["placeholder"] = SigninTranslations.Username;
            txtSigninPassword.Attributes["placeholder"] = SigninTranslations.Password;            
        }
    }
}
