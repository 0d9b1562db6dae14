<%@ Control Language="C#" AutoEventWireup="true" LinePragmas="false" Inherits="CALRIBEX.LANVARO.Pages.Administration.Controls.Authentication" %>
<div class="passcode">
    <h2><asp:Literal ID="ctlPasswordTitle" runat="server" /></h2>
    <asp:PlaceHolder ID="phCodeHasbeenSent" runat="server"><p><asp:Literal ID="ctlCodeSent" runat="server" /></p></asp:PlaceHolder>
    <asp:PlaceHolder ID="phInvalidCode" runat="server"><p class="error"><asp:Literal ID="ctlInvalidCode" runat="server" /></p></asp:PlaceHolder>
    <p>
        <asp:TextBox ID="ctlValue1" runat="server" MaxLength="1" />
        <asp:TextBox ID="ctlValue2" runat="server" MaxLength="1" />
        <asp:TextBox ID="ctlValue3" runat="server" MaxLength="1" />
        <asp:TextBox ID="ctlValue4" runat="server" MaxLength="1" />
        <input type="submit" value="OK" />
    </p>
    <p><asp:LinkButton ID="btnRequestNewCode" runat="server" /></p>
</div>
