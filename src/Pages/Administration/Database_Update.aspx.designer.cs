namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class Database_Update
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ctlVersion;
        protected global::System.Web.UI.WebControls.HyperLink ctrlIndexLink;
        protected global::CALRIBEX.LANVARO.Pages.Administration.Controls.Authentication Authentication1;
        protected global::System.Web.UI.WebControls.PlaceHolder phUpdateDatabase;
        protected global::System.Web.UI.WebControls.Literal ctlTitle;
        protected global::System.Web.UI.WebControls.Literal ctlUpdateIntro;
        protected global::System.Web.UI.WebControls.Literal lblServer;
        protected global::System.Web.UI.WebControls.Literal ctlServer;
        protected global::System.Web.UI.WebControls.Literal lblDatabase;
        protected global::System.Web.UI.WebControls.Literal ctlDatabase;
        protected global::System.Web.UI.WebControls.Literal lblCurrentVersion;
        protected global::System.Web.UI.WebControls.Literal ctlInstalledVersion;
        protected global::System.Web.UI.WebControls.Literal lblNewVersion;
        protected global::System.Web.UI.WebControls.Literal ctlRunningVersion;
        protected global::System.Web.UI.WebControls.Button ctlUpdate;
    }
}
