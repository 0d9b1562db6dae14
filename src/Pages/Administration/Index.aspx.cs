/*
 * Builds the administration landing page with links to install, upgrade and package execution.
 * Each link sits in a placeholder whose visibility OnInit decides from the request and the
 * configuration, and Page_Load then sets the link targets and version text.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Model.Communication;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class Index : System.Web.UI.Page
    {
        protected override void OnInit(EventArgs e)
        {
            ctlExitLink.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("");

            // Install shows when the application is not yet configured or the request comes from
            // the local machine. For example, a configured site reached remotely hides it.
            phInstall.Visible = !CALRIBEX.ASF.Application.IsConfigured || Request.IsLocal; // installation is possible if not yet configured
            // Update and Execute show for local requests. For remote requests they show only when
            // the email provider is configured and an administrator email is set, and if either is
            // missing both are hidden.
            phUpdate.Visible = Request.IsLocal || (MessagingProvider.Email.IsConfigured && !string.IsNullOrEmpty(CALRIBEX.ASF.Application.Configuration.Administrator.Email));
            phExecute.Visible = Request.IsLocal || (MessagingProvider.Email.IsConfigured && !string.IsNullOrEmpty(CALRIBEX.ASF.Application.Configuration.Administrator.Email));
            ctlUpdate.Text = Resource.AdministrationTranslation.UpgradeCurrent;
            ctlInstall.Text = Resource.AdministrationTranslation.InstallNew;
            ctlExecute.Text = Resource.AdministrationTranslation.ExecutePackages;
            base.OnInit(e);
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            ctlInstall.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("administration/install");
            ctlUpdate.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("administration/update");
            ctlExecute.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("administration/execute");
            ctlVersion.Text = CALRIBEX.ASF.Application.Version.ToString();
        }
    }
}
