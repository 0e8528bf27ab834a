<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="AuxiliaryTables_CostCenterDetails" %>
<%@ Register TagPrefix="uc" TagName="SelectionTree" Src="~/Users/SelectionTree.ascx" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="MainPanel" runat="server">
        <h2><asp:Label ID="LabelPageTitle" runat="server" /></h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <p><dx:ASPxLabel ID="ASPxLabel1" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBox1" runat="server" /></p>
                <p><dx:ASPxLabel ID="ASPxLabel5" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBoxCode" runat="server" /></p>
                <p><dx:ASPxLabel ID="ASPxLabel2" runat="server" /> <dx:ASPxTextBox ID="ASPxTextBox2" runat="server" /></p>
                <p><dx:ASPxLabel ID="ASPxLabel3" runat="server" /> <uc:SelectionTree ID="SelectionTree" runat="server" Type="TreeCostCenter" AllowFocusedNode="true" /></p>
                <p>
                    <dx:ASPxButton ID="ButtonBack" runat="server" OnClick="ButtonBack_Click" />
                    <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonAdd_Click" />
                </p>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
</asp:Content>
