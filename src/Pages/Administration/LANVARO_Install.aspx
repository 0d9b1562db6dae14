<%@ Page Language="C#" AutoEventWireup="true" LinePragmas="false" Inherits="CALRIBEX.LANVARO.Pages.Administration.LANVARO_Install" %>
<!DOCTYPE html>
<html>
<head runat="server" id="Head1">
    <meta charset="utf-8" />
    <title>LANVARO - Install</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1><asp:Literal ID="ctlTitle" runat="server" /></h1>
        <asp:PlaceHolder ID="phAccountInfo" runat="server">
            <p><asp:TextBox ID="ctlUserName" runat="server" /></p>
            <p><asp:TextBox ID="ctlPassword" runat="server" /></p>
            <p><asp:TextBox ID="ctlEmail" runat="server" /></p>
            <p><asp:TextBox ID="ctlPhoneNumber" runat="server" /></p>
            <p><asp:Button ID="ctlNext" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phConnectionInfo" runat="server" Visible="false">
            <asp:PlaceHolder ID="phCannotConnect" runat="server" Visible="false">
                <p class="error"><asp:Literal ID="ctlCannotConnectToDB" runat="server" /></p>
            </asp:PlaceHolder>
            <p><asp:TextBox ID="ctlDBServer" runat="server" /></p>
            <p><asp:TextBox ID="ctlDBDatabaseName" runat="server" /></p>
            <p><asp:TextBox ID="ctlDBUsername" runat="server" /></p>
            <p><asp:TextBox ID="ctlDBPassword" runat="server" /></p>
            <p><asp:Button ID="ctlPrevious" runat="server" Text="Previous" /> <asp:Button ID="ctlNext2" runat="server" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phMailInfo" runat="server" Visible="false">
            <asp:PlaceHolder ID="phError" runat="server" Visible="false">
                <p class="error"><asp:Literal ID="ctlErrorMessage" runat="server" Mode="Encode" /></p>
            </asp:PlaceHolder>
            <p><asp:TextBox ID="ctlMailServer" runat="server" /></p>
            <p><asp:TextBox ID="ctlMailServerFrom" runat="server" /></p>
            <p><asp:TextBox ID="ctlMailServerUserName" runat="server" /></p>
            <p><asp:TextBox ID="ctlMailServerPassword" runat="server" /></p>
            <p><asp:Button ID="ctlBack" runat="server" Text="Back" /> <asp:Button ID="ctlSubmit" runat="server" Text="Install" /></p>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phDatabaseExists" runat="server" Visible="false">
            <p><asp:Literal ID="ctlDatabaseExists" runat="server" /></p>
            <p><asp:Button ID="ctlOverwriteDatabase" runat="server" /></p>
        </asp:PlaceHolder>
        <p><asp:HyperLink ID="ctrlIndexLink" runat="server">Administration</asp:HyperLink> <asp:Literal ID="ctlVersion" runat="server" /></p>
    </form>
</body>
</html>
