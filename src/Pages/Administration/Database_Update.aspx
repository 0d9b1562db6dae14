<%@ Page Language="C#" AutoEventWireup="true" LinePragmas="false" Inherits="CALRIBEX.LANVARO.Pages.Administration.Database_Update" %>
<%@ Register TagPrefix="uc" TagName="Authentication" Src="~/Pages/Administration/Controls/Authentication.ascx" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>LANVARO - Update</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:Authentication ID="Authentication1" runat="server" />
        <asp:PlaceHolder ID="phUpdateDatabase" runat="server">
            <h1><asp:Literal ID="ctlTitle" runat="server" /></h1>
            <p><asp:Literal ID="ctlUpdateIntro" runat="server" /></p>
            <table>
                <tr><td><asp:Literal ID="lblServer" runat="server" /></td><td><asp:Literal ID="ctlServer" runat="server" /></td></tr>
                <tr><td><asp:Literal ID="lblDatabase" runat="server" /></td><td><asp:Literal ID="ctlDatabase" runat="server" /></td></tr>
                <tr><td><asp:Literal ID="lblCurrentVersion" runat="server" /></td><td><asp:Literal ID="ctlInstalledVersion" runat="server" /></td></tr>
                <tr><td><asp:Literal ID="lblNewVersion" runat="server" /></td><td><asp:Literal ID="ctlRunningVersion" runat="server" /></td></tr>
            </table>
            <p><asp:Button ID="ctlUpdate" runat="server" /></p>
        </asp:PlaceHolder>
        <p><asp:HyperLink ID="ctrlIndexLink" runat="server">Administration</asp:HyperLink> <asp:Literal ID="ctlVersion" runat="server" /></p>
    </form>
</body>
</html>
