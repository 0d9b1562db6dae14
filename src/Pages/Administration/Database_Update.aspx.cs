/*
 * Shows the page for upgrading the data store. OnInit fills the labels from translation resources
 * and shows the store's server, name and installed version next to the running application
 * version. The Update button runs the store upgrade and returns to the administration index. The
 * form sits in phUpdateDatabase, which is handed to the Authentication control as its secured
 * content.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Adapter;
using CALRIBEX.ASF.Model;
using System;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class Database_Update : System.Web.UI.Page
    {
        protected override void OnInit(EventArgs e)
        {
            ctrlIndexLink.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("administration/");
            Authentication1.SecuredContent = phUpdateDatabase;

            ctlVersion.Text = CALRIBEX.ASF.Application.Version.ToString();
            ctlUpdateIntro.Text = Resource.AdministrationTranslation.DatabaseUpdateIntro;
            lblServer.Text = Resource.AdministrationTranslation.Server;
            lblDatabase.Text = Resource.AdministrationTranslation.Database;
            lblCurrentVersion.Text = Resource.AdministrationTranslation.CurrentVersion;
            lblNewVersion.Text = Resource.AdministrationTranslation.NewVersion;
            ctlTitle.Text = Resource.AdministrationTranslation.UpdateLANVARO;
            ctlUpdate.Text = Resource.AdministrationTranslation.Update;
            ctlUpdate.Click += new EventHandler(ctlUpdate_Click);

            var store = AdapterFactory.GetStoreInformation();
            ctlServer.Text = store.Server;
            ctlDatabase.Text = store.StoreName;

            // A store that reports no version shows N/A instead of a number.
            if (store.Version != null)
            {
                ctlInstalledVersion.Text = store.Version.ToString();
            }
            else
            {
                ctlInstalledVersion.Text = "N/A";
            }

            // The running version shown here is the same application version used for the footer
            // text above.
            ctlRunningVersion.Text = CALRIBEX.ASF.Application.Version.ToString();

            base.OnInit(e);
        }

        void ctlUpdate_Click(object sender, EventArgs e)
        {
            // The redirect runs only after Update returns, so an exception from Update leaves the
            // page without redirecting.
            EntityStoreAdministrator.Update();
            Response.Redirect(CALRIBEX.ASF.Application.GetUrl("administration/"));
        }

        protected void Page_Load(object sender, EventArgs e)
        {

        }
    }
}
