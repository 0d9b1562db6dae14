namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class ExecutePackages
    {
        protected global::System.Web.UI.HtmlControls.HtmlHead Head1;
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ctlVersion;
        protected global::System.Web.UI.WebControls.HyperLink ctrlIndexLink;
        protected global::CALRIBEX.LANVARO.Pages.Administration.Controls.Authentication Authentication1;
        protected global::System.Web.UI.WebControls.PlaceHolder phError;
        protected global::System.Web.UI.WebControls.Literal ctlErrorMessage;
        protected global::System.Web.UI.WebControls.PlaceHolder phUpdateDatabase;
        protected global::System.Web.UI.WebControls.Literal ctlTitle;
        protected global::System.Web.UI.WebControls.Literal ctlDescription;
        protected global::System.Web.UI.WebControls.CheckBoxList ctlPackages;
        protected global::System.Web.UI.WebControls.Button ctlUpdate;
    }
}
