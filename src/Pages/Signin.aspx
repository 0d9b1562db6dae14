<%@ Page Language="C#" AutoEventWireup="true" LinePragmas="false" Inherits="CALRIBEX.LANVARO.Pages.Signin" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <meta charset="utf-8" />
</head>
<body>
    <form runat="server">
        <h1><asp:Literal ID="ctlTitle" runat="server" /></h1>
        <asp:PlaceHolder ID="phNotSecureAlert" runat="server" Visible="false">
            <p class="alert"><asp:Literal ID="ctlWarning" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phLogin" runat="server">
            <p><asp:TextBox ID="txtSigninUserName" runat="server" /></p>
            <p><asp:TextBox ID="txtSigninPassword" runat="server" TextMode="Password" /></p>
            <p><asp:Button ID="btnSignin" runat="server" /></p>
            <p><asp:Literal ID="ctlLoginForgotPassword" runat="server" /> <asp:LinkButton ID="btnLoginForgotPassword" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phResetAccount" runat="server" Visible="false">
            <p><asp:Literal ID="ctlResetAccountText" runat="server" /></p>
            <p><asp:TextBox ID="ctlResetAccountAccountName" runat="server" /></p>
            <p><asp:Button ID="btnResetAccountReset" runat="server" /></p>
            <p><asp:Literal ID="ctlResetLoginWithDifferentAccount" runat="server" /> <asp:LinkButton ID="btnResetSigninUnderADifferentAccount" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phLoginFailed" runat="server" Visible="false">
            <p class="error"><asp:Literal ID="ctlLoginFailedText" runat="server" /></p>
            <p><asp:LinkButton ID="btnLoginFailedTryAgain" runat="server" /></p>
            <p><asp:Literal ID="ctlLoginFailedForgotPassword" runat="server" /> <asp:LinkButton ID="btnLoginFailedResetAccount" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phResetFailed" runat="server" Visible="false">
            <p class="error"><asp:Literal ID="ctlResetFailedText" runat="server" /></p>
            <p><asp:LinkButton ID="btnResetPasswordFailedTryAgain" runat="server" /></p>
            <p><asp:Literal ID="ctlResetFailedSigninUnderADifferentAccountText" runat="server" /> <asp:LinkButton ID="btnResetPasswordFailedLoginUnderADifferentAccount" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phChangeAccount" runat="server" Visible="false">
            <p><asp:Literal ID="ctlPasswordExpiredIntroText" runat="server" /></p>
            <asp:PlaceHolder ID="ctlPasswordChangeError" runat="server" Visible="false">
                <p class="error"><asp:Literal ID="ctlPasswordDoesNotMeetRequirements" runat="server" /></p>
            </asp:PlaceHolder>
            <ul>
                <asp:Repeater ID="ctlRequirements" runat="server">
                    <ItemTemplate><li class='<%# GetRequirementCss(Container.DataItem) %>'><%# Eval("Description") %></li></ItemTemplate>
                </asp:Repeater>
            </ul>
            <asp:PlaceHolder ID="ctlPasswordsDoNotMatch" runat="server" Visible="false">
                <p class="error"><asp:Literal ID="ctlPasswordsNotMatch" runat="server" /></p>
            </asp:PlaceHolder>
            <p><asp:TextBox ID="ctlChangePasswordPassword1" runat="server" TextMode="Password" /></p>
            <p><asp:TextBox ID="ctlChangePasswordPassword2" runat="server" TextMode="Password" /></p>
            <p><asp:Button ID="btnChangePasswordChange" runat="server" /></p>
            <p><asp:Literal ID="ctlChangePasswordSigninUnderADifferentAccount" runat="server" /> <asp:LinkButton ID="btnChangePasswordSigninUnderADifferentAccount" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phManageLANVARO" runat="server">
            <p><asp:HyperLink ID="ctlAdminLink" runat="server">Administration</asp:HyperLink></p>
        </asp:PlaceHolder>
        <p class="version"><asp:Literal ID="ctlVersion" runat="server" /></p>
    </form>
</body>
</html>
