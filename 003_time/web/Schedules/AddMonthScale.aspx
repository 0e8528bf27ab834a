<%@ Page Language="C#" AutoEventWireup="true" Inherits="Schedules_AddMonthScale" %>
<%@ Register TagPrefix="uc" TagName="SelectionTree" Src="~/Users/SelectionTree.ascx" %>
<!DOCTYPE html>
<html>
<head id="Head1" runat="server">
    <title>Time Track</title>
</head>
<body>
    <form id="form1" runat="server">
        <asp:ScriptManager ID="ScriptManager1" runat="server" />
        <asp:Panel ID="MainPanel" runat="server">
            <asp:UpdatePanel ID="UpdatePanel1" runat="server">
                <ContentTemplate>
                    <p><dx:ASPxLabel ID="ASPxLabel1" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBox1" runat="server" /> <dx:ASPxCheckBox ID="ASPxCheckBoxAtive" runat="server" /></p>
                    <p><dx:ASPxLabel ID="ASPxLabel3" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBox3" runat="server" /></p>
                    <p><dx:ASPxLabel ID="ASPxLabel2" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBox2" runat="server" /></p>
                    <p><dx:ASPxCheckBox ID="ASPxCheckBoxAvailable" runat="server" AutoPostBack="true" OnCheckedChanged="ASPxCheckBoxAvailable_CheckedChanged" /></p>
                    <p><dx:ASPxLabel ID="ASPxLabelDepartamento" runat="server" /> <uc:SelectionTree ID="SelectionTree" runat="server" Type="TreeForEmployees" CustomSelection="true" AllowFocusedNode="false" /></p>
                    <p>
                        <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
                        <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
                    </p>
                </ContentTemplate>
            </asp:UpdatePanel>
        </asp:Panel>
    </form>
</body>
</html>
