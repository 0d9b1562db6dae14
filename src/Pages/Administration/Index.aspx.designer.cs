namespace CALRIBEX.LANVARO.Pages.Administration
{
    public partial class Index
    {
        protected global::System.Web.UI.HtmlControls.HtmlForm form1;
        protected global::System.Web.UI.WebControls.Literal ctlVersion;
        protected global::System.Web.UI.WebControls.HyperLink ctlExitLink;
        protected global::System.Web.UI.WebControls.PlaceHolder phInstall;
        protected global::System.Web.UI.WebControls.HyperLink ctlInstall;
        protected global::System.Web.UI.WebControls.PlaceHolder phUpdate;
        protected global::System.Web.UI.WebControls.HyperLink ctlUpdate;
        protected global::System.Web.UI.WebControls.PlaceHolder phExecute;
        protected global::System.Web.UI.WebControls.HyperLink ctlExecute;
    }
}
