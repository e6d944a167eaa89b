<%@ Page Language="C#" AutoEventWireup="true" Inherits="SyncService._Default" %>
<html>
<head><title>Appointment sync test</title></head>
<body>
    <form id="form1" runat="server" action="Service.aspx">
        remoteHost <asp:TextBox ID="remoteHost" runat="server" /><br />
        command <asp:TextBox ID="command" runat="server" Text="SYNC_APPTS" /><br />
        user <asp:TextBox ID="user" runat="server" /><br />
        pass <asp:TextBox ID="pass" runat="server" /><br />
        SCOPEFROM <asp:TextBox ID="SCOPEFROM" runat="server" /><br />
        SCOPETO <asp:TextBox ID="SCOPETO" runat="server" /><br />
        apptCount <asp:TextBox ID="apptCount" runat="server" /><br />
        appt_0 <asp:TextBox ID="appt_0" runat="server" /><br />
        appt_1 <asp:TextBox ID="appt_1" runat="server" /><br />
        <asp:Button ID="Button1" runat="server" Text="Send" OnClick="Button1_Click" />
    </form>
</body>
</html>
