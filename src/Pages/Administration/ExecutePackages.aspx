<%@ Page Language="C#" AutoEventWireup="true" LinePragmas="false" Inherits="CALRIBEX.LANVARO.Pages.Administration.ExecutePackages" %>
<%@ Register TagPrefix="uc" TagName="Authentication" Src="~/Pages/Administration/Controls/Authentication.ascx" %>
<!DOCTYPE html>
<html>
<head runat="server" id="Head1">
    <meta charset="utf-8" />
    <title>LANVARO - Execute packages</title>
</head>
<body>
    <form id="form1" runat="server">
        <uc:Authentication ID="Authentication1" runat="server" />
        <asp:PlaceHolder ID="phError" runat="server" Visible="false">
            <div class="error"><asp:Literal ID="ctlErrorMessage" runat="server" /></div>
        </asp:PlaceHolder>
        <asp:PlaceHolder ID="phUpdateDatabase" runat="server">
            <h1><asp:Literal ID="ctlTitle" runat="server" /></h1>
            <p><asp:Literal ID="ctlDescription" runat="server" /></p>
            <asp:CheckBoxList ID="ctlPackages" runat="server" DataTextField="Name" DataValueField="AssemblyQualifiedName" />
            <p><asp:Button ID="ctlUpdate" runat="server" /></p>
        </asp:PlaceHolder>
        <p><asp:HyperLink ID="ctrlIndexLink" runat="server">Administration</asp:HyperLink> <asp:Literal ID="ctlVersion" runat="server" /></p>
    </form>
</body>
</html>
