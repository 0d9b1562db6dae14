/*
 * Runs a first-time installation wizard, reachable only while the application is unconfigured or
 * from the local machine. Three panels are shown in turn: account details, database connection,
 * then mail server. Each Next button validates its fields and then switches panel visibility. Text
 * boxes carry placeholder labels, and GetValue treats a box still showing its placeholder as
 * empty. Submitting sets up the entity store, saves administrator and mail settings, signs the new
 * administrator in through an Authorization cookie, and redirects. If the database already exists,
 * a confirmation panel asks before overwriting.
 */
using CALRIBEX.ASF.Diagnostics;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;

namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class LANVARO_Install : System.Web.UI.Page
    {
        protected override void OnInit(EventArgs e)
        {
            // Any other request is answered with 404 before handlers are attached or fields are
            // filled.
            if (!ASF.Application.IsConfigured || Request.IsLocal)
            {
                ctlCannotConnectToDB.Text = Resource.AdministrationTranslation.CannotConnectToDatabase;
                ctrlIndexLink.NavigateUrl = ASF.Application.GetUrl("administration/");
                ctlVersion.Text = ASF.Application.Version.ToString();
                ctlTitle.Text = Resource.AdministrationTranslation.InstallLANVARO;
                ctlOverwriteDatabase.Text = Resource.AdministrationTranslation.OverwriteDatabase;
                ctlNext.Text = Resource.AdministrationTranslation.Next;
                ctlNext2.Text = Resource.AdministrationTranslation.Next;
                ctlNext.Click += new EventHandler(ctlNext_Click);
                ctlNext2.Click += new EventHandler(ctlNext2_Click);
                ctlPrevious.Click += new EventHandler(ctlPrevious_Click);
                ctlSubmit.Click += new EventHandler(ctlSubmit_Click);
                ctlOverwriteDatabase.Click += new EventHandler(ctlOverwriteDatabase_Click);

                base.OnInit(e);

                if (!this.Page.IsPostBack)
                {
                    this.DataBind();
                }
            }
            else
            {
                throw new HttpException(404, "");
            }

            // Prefills fields from the saved configuration and the current store information on
            // the first request only, so posted entries survive postbacks.
            if (!this.Page.IsPostBack)
            {
                ctlPhoneNumber.Text = CALRIBEX.ASF.Application.Configuration.Administrator.Whatsapp;
                ctlEmail.Text = CALRIBEX.ASF.Application.Configuration.Administrator.Email;
                ctlMailServerFrom.Text = CALRIBEX.ASF.Application.Configuration.MailServer.From;
                ctlMailServer.Text = CALRIBEX.ASF.Application.Configuration.MailServer.Server;
                ctlMailServerUserName.Text = CALRIBEX.ASF.Application.Configuration.MailServer.Username;
                var connectionInfo = ASF.Adapter.AdapterFactory.GetStoreInformation();
                ctlDBServer.Text = connectionInfo.Server;
                ctlDBDatabaseName.Text = connectionInfo.StoreName;
            }

        }

        void ctlOverwriteDatabase_Click(object sender, EventArgs e)
        {
            // Reached from the database-exists panel; passing false skips the existence check and
            // implements over the existing database.
            DoImplement(false);
        }

        string GetValue(TextBox box)
        {
            // A box still showing its placeholder, recorded by SetDefaultText in the defaultValue
            // attribute, counts as empty. For example, ctlDBServer left at the Server label
            // returns an empty string.
            if (box.Text == box.Attributes["defaultValue"])
            {
                return string.Empty;
            }
            return box.Text;
        }

        void SetDefaultText(TextBox box, string value)
        {
            // The placeholder is filled in only when the box is empty, so a value already entered
            // or prefilled is kept. The attribute is refreshed on every load.
            if (string.IsNullOrEmpty(box.Text))
            {
                box.Text = value;
            }
            box.Attributes["defaultValue"] = value;
        }

        void ctlPrevious_Click(object sender, EventArgs e)
        {
            phAccountInfo.Visible = true;
            phConnectionInfo.Visible = false;
        }

        bool ValidateItems(params TextBox[] box)
        {
            var valid = true;
            // Checks every box without stopping at the first failure, so all invalid boxes get
            // marked at once.
            foreach (var item in box)
            {
                if (!Validate(item))
                {
                    valid = false;
                }
            }
            return valid;
        }

        bool Validate(TextBox box)
        {
            if (string.IsNullOrEmpty(GetValue(box)))
            {
                // The invalid class marks the box; a later successful check clears it.
                box.CssClass = "invalid";
                return false;
            }
            box.CssClass = "";
            return true;
        }

        void ctlNext_Click(object sender, EventArgs e)
        {
            if (ValidateItems(ctlUserName, ctlPassword, ctlEmail))
            {
                phAccountInfo.Visible = false;
                phConnectionInfo.Visible = true;
                phMailInfo.Visible = false;
            }
        }

        void ctlNext2_Click(object sender, EventArgs e)
        {
            if (ValidateItems(ctlDBServer, ctlDBDatabaseName, ctlDBUsername, ctlDBPassword))
            {
                // A connection check with the entered details gates the mail panel. On failure the
                // password box is reset to its placeholder, so validation fails until the password
                // is typed again.
                if (ASF.Adapter.DBFormatter.ServerExists(ConnectionString))
                {
                    ctlDatabaseExists.Text = string.Format(Resource.AdministrationTranslation.DatabaseExists, ctlDBServer.Text, ctlDBDatabaseName.Text);
                    phCannotConnect.Visible = false;
                    phAccountInfo.Visible = false;
                    phConnectionInfo.Visible = false;
                    phMailInfo.Visible = true;
                }
                else
                {
                    ctlDBPassword.Text = Resource.AdministrationTranslation.DatabasePassword;
                    phCannotConnect.Visible = true;
                }
            }
        }

        void ctlSubmit_Click(object sender, EventArgs e)
        {
            if (ValidateItems(ctlMailServer, ctlMailServerFrom))
            {
                try
                {
                    DoImplement(true);
                }
                catch (Exception ex)
                {
                    this.TraceError<LANVARO_Install>(ex);
                    // Errors from implementing are logged and shown on the page instead of
                    // propagating.
                    ctlErrorMessage.Text = ex.Message;
                    phError.Visible = true;
                }
            }
        }

        public string ConnectionString
        {
            get
            {
                // Built from raw Text; ctlNext2_Click has already rejected any field still equal
                // to its placeholder. Example result: server=db1;database=lanvaro;user
                // id=app;password=pw.
                return string.Format("server={0};database={1};user id={2};password={3}", ctlDBServer.Text, ctlDBDatabaseName.Text, ctlDBUsername.Text, ctlDBPassword.Text);
            }
        }

        void DoImplement(bool warnWhenExists)
        {
            // With warnWhenExists true and the database present, only the confirmation panel is
            // shown and nothing is written.
            if (warnWhenExists && CALRIBEX.ASF.Adapter.DBFormatter.DatabaseExists(ConnectionString))
            {
                phMailInfo.Visible = false;
                phDatabaseExists.Visible = true;
                phAccountInfo.Visible = false;
                phConnectionInfo.Visible = false;
            }
            else
            {
                // Read before Implement runs, so it reflects the state from before this
                // installation; it decides where to redirect at the end.
                var doLogin = !ASF.Model.EntityStoreAdministrator.IsConfigured;
                ASF.Model.EntityStoreAdministrator.Implement(ConnectionString, true, true, ctlUserName.Text, ctlPassword.Text, ctlEmail.Text);
                ASF.Application.Configuration.Administrator.Whatsapp = GetValue(ctlPhoneNumber);
                ASF.Application.Configuration.Administrator.Email = GetValue(ctlEmail);
                ASF.Application.Configuration.MailServer.From = GetValue(ctlMailServerFrom);
                ASF.Application.Configuration.MailServer.Server = GetValue(ctlMailServer);
                ASF.Application.Configuration.MailServer.Username = GetValue(ctlMailServerUserName);
                ASF.Application.Configuration.MailServer.Password = GetValue(ctlMailServerPassword);
                ASF.Application.Configuration.Save();

                // Signs in with the account just entered. A token carrying an access token is
                // stored in an Authorization cookie as a bearer value that expires after ExpiresIn
                // seconds.
                var token = ASF.Security.AuthenticationManager.Authenticate(GetValue(ctlUserName), GetValue(ctlPassword));

                if (token != null && !string.IsNullOrEmpty(token.AccessToken))
                {
                    var authCookie = new HttpCookie("Authorization", "bearer " + token.AccessToken);
                    authCookie.Expires = System.DateTime.UtcNow.AddSeconds(token.ExpiresIn);
                    Response.SetCookie(authCookie);
                }
                else
                {
                    // Response.Redirect with a single argument ends the response, so the later
                    // redirects are not reached on this path.
                    Response.Redirect(ASF.Application.GetSigninUrl(null));
                }




                // A first-time setup goes to the application root once signed in; an existing
                // setup returns to the administration index.
                if (doLogin)
                {
                    if (token != null && !string.IsNullOrEmpty(token.AccessToken))
                    {
                        Response.Redirect(ASF.Application.GetUrl(""));
                    }
                    else
                    {
                        Response.Redirect(ASF.Application.GetSigninUrl(null));
                    }

                }
                else
                {
                    Response.Redirect(ASF.Application.GetUrl("administration/"));
                }
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // Placeholders are set on every load, including postbacks, so GetValue and Validate
            // always have a defaultValue to compare against.
            SetDefaultText(ctlUserName, Resource.AdministrationTranslation.Username);
            SetDefaultText(ctlPassword, Resource.AdministrationTranslation.Password);
            SetDefaultText(ctlEmail, Resource.AdministrationTranslation.EmailAddress);
            SetDefaultText(ctlPhoneNumber, Resource.AdministrationTranslation.PhoneNumber);
            SetDefaultText(ctlDBServer, Resource.AdministrationTranslation.Server);
            SetDefaultText(ctlDBDatabaseName, Resource.AdministrationTranslation.DatabaseName);
            SetDefaultText(ctlDBUsername, Resource.AdministrationTranslation.DatabaseUsername);
            SetDefaultText(ctlDBPassword, Resource.AdministrationTranslation.DatabasePassword);
            SetDefaultText(ctlMailServer, "Mail Server");
            SetDefaultText(ctlMailServerUserName, "Mail Server Username");
            SetDefaultText(ctlMailServerPassword, "Mail Server Password");

        }

    }

}
