<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="false" Inherits="AddNewEmployee" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <p>Number <dx:ASPxTextBox ID="ASPxTextBoxNumber" runat="server" /></p>
    <p>Name <dx:ASPxTextBox ID="ASPxTextBoxName" runat="server" /></p>
    <p>E-mail <dx:ASPxTextBox ID="ASPxTextBoxEmail" runat="server" /></p>
</asp:Content>
