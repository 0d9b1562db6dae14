namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class LANVARO_Install
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ctlVersion;
        protected global::System.Web.UI.WebControls.HyperLink ctrlIndexLink;
        protected global::System.Web.UI.WebControls.Literal ctlTitle;
        protected global::System.Web.UI.WebControls.PlaceHolder phAccountInfo;
        protected global::System.Web.UI.WebControls.TextBox ctlUserName;
        protected global::System.Web.UI.WebControls.TextBox ctlPassword;
        protected global::System.Web.UI.WebControls.TextBox ctlEmail;
        protected global::System.Web.UI.WebControls.TextBox ctlPhoneNumber;
        protected global::System.Web.UI.WebControls.Button ctlNext;
        protected global::System.Web.UI.WebControls.PlaceHolder phConnectionInfo;
        protected global::System.Web.UI.WebControls.PlaceHolder phCannotConnect;
        protected global::System.Web.UI.WebControls.Literal ctlCannotConnectToDB;
        protected global::System.Web.UI.WebControls.TextBox ctlDBServer;
        protected global::System.Web.UI.WebControls.TextBox ctlDBDatabaseName;
        protected global::System.Web.UI.WebControls.TextBox ctlDBUsername;
        protected global::System.Web.UI.WebControls.TextBox ctlDBPassword;
        protected global::System.Web.UI.WebControls.Button ctlPrevious;
        protected global::System.Web.UI.WebControls.Button ctlNext2;
        protected global::System.Web.UI.WebControls.PlaceHolder phMailInfo;
        protected global::System.Web.UI.WebControls.PlaceHolder phError;
        protected global::System.Web.UI.WebControls.Literal ctlErrorMessage;
        protected global::System.Web.UI.WebControls.TextBox ctlMailServer;
        protected global::System.Web.UI.WebControls.TextBox ctlMailServerFrom;
        protected global::System.Web.UI.WebControls.TextBox ctlMailServerUserName;
        protected global::System.Web.UI.WebControls.TextBox ctlMailServerPassword;
        protected global::System.Web.UI.WebControls.Button ctlBack;
        protected global::System.Web.UI.WebControls.Button ctlSubmit;
        protected global::System.Web.UI.WebControls.PlaceHolder phDatabaseExists;
        protected global::System.Web.UI.WebControls.Literal ctlDatabaseExists;
        protected global::System.Web.UI.WebControls.Button ctlOverwriteDatabase;
    }
}
