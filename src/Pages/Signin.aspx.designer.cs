namespace CALRIBEX.LANVARO.Pages
{
    public partial class Signin
    {
        protected global::System.Web.UI.WebControls.Literal ctlVersion;
        protected global::System.Web.UI.WebControls.PlaceHolder phManageLANVARO;
        protected global::System.Web.UI.WebControls.HyperLink ctlAdminLink;
        protected global::System.Web.UI.WebControls.PlaceHolder phNotSecureAlert;
        protected global::System.Web.UI.WebControls.Literal ctlWarning;
        protected global::System.Web.UI.WebControls.Literal ctlTitle;
        protected global::System.Web.UI.WebControls.PlaceHolder phLogin;
        protected global::System.Web.UI.WebControls.TextBox txtSigninUserName;
        protected global::System.Web.UI.WebControls.TextBox txtSigninPassword;
        protected global::System.Web.UI.WebControls.Button btnSignin;
        protected global::System.Web.UI.WebControls.Literal ctlLoginForgotPassword;
        protected global::System.Web.UI.WebControls.LinkButton btnLoginForgotPassword;
        protected global::System.Web.UI.WebControls.PlaceHolder phResetAccount;
        protected global::System.Web.UI.WebControls.Literal ctlResetAccountText;
        protected global::System.Web.UI.WebControls.TextBox ctlResetAccountAccountName;
        protected global::System.Web.UI.WebControls.Button btnResetAccountReset;
        protected global::System.Web.UI.WebControls.Literal ctlResetLoginWithDifferentAccount;
        protected global::System.Web.UI.WebControls.LinkButton btnResetSigninUnderADifferentAccount;
        protected global::System.Web.UI.WebControls.PlaceHolder phLoginFailed;
        protected global::System.Web.UI.WebControls.Literal ctlLoginFailedText;
        protected global::System.Web.UI.WebControls.LinkButton btnLoginFailedTryAgain;
        protected global::System.Web.UI.WebControls.Literal ctlLoginFailedForgotPassword;
        protected global::System.Web.UI.WebControls.LinkButton btnLoginFailedResetAccount;
        protected global::System.Web.UI.WebControls.PlaceHolder phResetFailed;
        protected global::System.Web.UI.WebControls.Literal ctlResetFailedText;
        protected global::System.Web.UI.WebControls.LinkButton btnResetPasswordFailedTryAgain;
        protected global::System.Web.UI.WebControls.Literal ctlResetFailedSigninUnderADifferentAccountText;
        protected global::System.Web.UI.WebControls.LinkButton btnResetPasswordFailedLoginUnderADifferentAccount;
        protected global::System.Web.UI.WebControls.PlaceHolder phChangeAccount;
        protected global::System.Web.UI.WebControls.Literal ctlPasswordExpiredIntroText;
        protected global::System.Web.UI.WebControls.PlaceHolder ctlPasswordChangeError;
        protected global::System.Web.UI.WebControls.Literal ctlPasswordDoesNotMeetRequirements;
        protected global::System.Web.UI.WebControls.Repeater ctlRequirements;
        protected global::System.Web.UI.WebControls.PlaceHolder ctlPasswordsDoNotMatch;
        protected global::System.Web.UI.WebControls.Literal ctlPasswordsNotMatch;
        protected global::System.Web.UI.WebControls.TextBox ctlChangePasswordPassword1;
        protected global::System.Web.UI.WebControls.TextBox ctlChangePasswordPassword2;
        protected global::System.Web.UI.WebControls.Button btnChangePasswordChange;
        protected global::System.Web.UI.WebControls.Literal ctlChangePasswordSigninUnderADifferentAccount;
        protected global::System.Web.UI.WebControls.LinkButton btnChangePasswordSigninUnderADifferentAccount;
    }
}
