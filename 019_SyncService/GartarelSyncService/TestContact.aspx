<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyncService.TestContact" %>
<html>
<head><title>Contact sync test</title></head>
<body>
    <form id="form1" runat="server" action="Service.aspx">
        remoteHost <asp:TextBox ID="remoteHost" runat="server" /><br />
        command <asp:TextBox ID="command" runat="server" Text="SYNC_CONTACTS" /><br />
        user <asp:TextBox ID="user" runat="server" /><br />
        pass <asp:TextBox ID="pass" runat="server" /><br />
        contactCount <asp:TextBox ID="contactCount" runat="server" /><br />
        contact_0 <asp:TextBox ID="contact_0" runat="server" /><br />
        contact_1 <asp:TextBox ID="contact_1" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Send" OnClick="Button1_Click" />
    </form>
</body>
</html>
