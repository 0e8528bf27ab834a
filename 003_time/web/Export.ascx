<%@ Control Language="C#" AutoEventWireup="true" Inherits="Export" %>
<asp:Button ID="ButtonExcel" runat="server" Text="Excel" OnClick="ButtonExcel_Click" />
