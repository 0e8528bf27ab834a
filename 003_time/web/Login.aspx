<%@ Page Language="C#" AutoEventWireup="true" Inherits="LoginPage" %>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>Time Track - Login</title>
</head>
<body>
    <form id="form1" runat="server">
        <p><asp:Label runat="server" AssociatedControlID="TextBoxUser" Text="User:" /> <asp:TextBox ID="TextBoxUser" runat="server" /></p>
        <p><asp:Label runat="server" AssociatedControlID="TextBoxPassword" Text="Password:" /> <asp:TextBox ID="TextBoxPassword" runat="server" TextMode="Password" /></p>
        <p><asp:Button ID="ButtonLogin" runat="server" Text="Sign in" OnClick="ButtonLogin_Click" /></p>
        <p><asp:Label ID="LabelMessage" runat="server" /></p>
    </form>
</body>
</html>
