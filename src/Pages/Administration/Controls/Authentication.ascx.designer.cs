namespace CALRIBEX.LANVARO.Pages.Administration.Controls
{
    public partial class Authentication
    {
        protected global::System.Web.UI.WebControls.Literal ctlPasswordTitle;
        protected global::System.Web.UI.WebControls.TextBox ctlValue1;
        protected global::System.Web.UI.WebControls.TextBox ctlValue2;
        protected global::System.Web.UI.WebControls.TextBox ctlValue3;
        protected global::System.Web.UI.WebControls.TextBox ctlValue4;
        protected global::System.Web.UI.WebControls.PlaceHolder phInvalidCode;
        protected global::System.Web.UI.WebControls.Literal ctlInvalidCode;
        protected global::System.Web.UI.WebControls.PlaceHolder phCodeHasbeenSent;
        protected global::System.Web.UI.WebControls.Literal ctlCodeSent;
        protected global::System.Web.UI.WebControls.LinkButton btnRequestNewCode;
    }
}
