/*
 * Applies the packages an administrator checks in a list. Each checked item's value is resolved as
 * a type, instantiated as IPackage, applied and flushed in turn. Failures are traced, rolled back
 * and shown together in an error panel, and a run with none returns to the administration index.
 */
using CALRIBEX.ASF;
using CALRIBEX.ASF.Diagnostics;
using CALRIBEX.ASF.Mapping;
using CALRIBEX.ASF.Model;
using CALRIBEX.ASF.Workflow;
using System;
using System.Collections.Generic;
using System.Text;
using System.Web;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;

namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class ExecutePackages : System.Web.UI.Page
    {
        protected override void OnInit(EventArgs e)
        {
            ctrlIndexLink.NavigateUrl = CALRIBEX.ASF.Application.GetUrl("administration/");
            Authentication1.SecuredContent = phUpdateDatabase;


            ctlDescription.Text = Resource.AdministrationTranslation.SelectPackages;
            ctlTitle.Text = Resource.AdministrationTranslation.ExecutePackages;
            ctlVersion.Text = CALRIBEX.ASF.Application.Version.ToString();
            ctlUpdate.Text = Resource.AdministrationTranslation.Execute;
            ctlUpdate.Click += new EventHandler(ctlUpdate_Click);

            base.OnInit(e);
        }

        void ctlUpdate_Click(object sender, EventArgs e)
        {
            phError.Visible = false;
            List<Type> packages = new List<Type>();
            List<string> messages = new List<string>();

            foreach (ListItem li in ctlPackages.Items)
            {
                if (li.Selected)
                {
                    // Each checked value is a type name. Type.GetType returns null when the name
                    // cannot be resolved, and such entries are skipped below without any message.
                    var package = Type.GetType(li.Value);
                    packages.Add(package);
                }
            }

            foreach(var package in packages)
            {
                if (package != null)
                {
                    // The instance is created before the try, so only failures in Apply or Flush
                    // are caught and reported here.
                    IPackage p = (IPackage)Activator.CreateInstance(package);
                    try
                    {
                        p.Apply();
                        EntityStore.Flush();
                    }
                    catch(Exception ex)
                    {
                        package.TraceCritical(ex);
                        // A failure is traced against the package type, rolled back and recorded
                        // as the type name, a colon and the message. The loop then goes on with
                        // the remaining packages.
                        EntityStore.Rollback();
                        messages.Add(package.ToString() + ": " + ex.Message);
                    }
                }
            }

            if (messages.Count > 0)
            {
                StringBuilder sb = new StringBuilder();
                foreach(string message in messages)
                {
                    // Each message becomes its own div inside the error literal.
                    sb.AppendFormat("<div>{0}</div>", message);
                }

                phError.Visible = true;
                ctlErrorMessage.Text = sb.ToString();
            }
            else
            {
                Response.Redirect(CALRIBEX.ASF.Application.GetUrl("administration/"));
            }
        }

        protected void Page_Load(object sender, EventArgs e)
        {
            // The list is bound only on the first request, so the checks that are posted back are
            // not reset by a rebind.
            if (!Page.IsPostBack)
            {
                ctlPackages.DataSource = MappingStore.GetPackages();
                ctlPackages.DataBind();
            }
        }
    }
}
