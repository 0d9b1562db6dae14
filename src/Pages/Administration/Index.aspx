<%@ Page Language="C#" AutoEventWireup="true" LinePragmas="false" Inherits="CALRIBEX.LANVARO.Pages.Administration.Index" %>
<!DOCTYPE html>
<html>
<head>
    <meta charset="utf-8" />
    <title>LANVARO - Administration</title>
</head>
<body>
    <form id="form1" runat="server">
        <h1>Administration</h1>
        <ul>
            <asp:PlaceHolder ID="phInstall" runat="server"><li><asp:HyperLink ID="ctlInstall" runat="server" /></li></asp:PlaceHolder>
            <asp:PlaceHolder ID="phUpdate" runat="server"><li><asp:HyperLink ID="ctlUpdate" runat="server" /></li></asp:PlaceHolder>
            <asp:PlaceHolder ID="phExecute" runat="server"><li><asp:HyperLink ID="ctlExecute" runat="server" /></li></asp:PlaceHolder>
        </ul>
        <p><asp:HyperLink ID="ctlExitLink" runat="server">Exit</asp:HyperLink> <asp:Literal ID="ctlVersion" runat="server" /></p>
    </form>
</body>
</html>
