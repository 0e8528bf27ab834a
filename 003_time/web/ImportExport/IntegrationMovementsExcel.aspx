<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="time.track_portal.ImportExport.IntegrationMovementsExcel" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <script type="text/javascript">
        function UploadFile(input) {
            if (input.value != '') document.getElementById('<%= ButtonUploadDocument.ClientID %>').click();
        }
    </script>
    <asp:Panel ID="MainPanel" runat="server">
        <h2><asp:Image ID="ImageTitle" runat="server" Visible="false" /><asp:Label ID="LabelPageTitle" runat="server" Text="Excel" /></h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <Triggers>
                <asp:PostBackTrigger ControlID="ButtonUploadDocument" />
            </Triggers>
            <ContentTemplate>
                <p><dx:ASPxLabel ID="ASPxLabelMonth" runat="server" /> <dx:ASPxComboBox ID="ASPxComboBoxMonth" runat="server" /> <dx:ASPxLabel ID="ASPxLabelYear" runat="server" /> <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" /></p>
                <p>
                    <asp:FileUpload ID="FileUploadDocument" runat="server" accept=".xlsx,.xls" />
                    <asp:Button ID="ButtonUploadDocument" runat="server" OnClick="UploadFile" />
                    <asp:Label ID="Label1" runat="server" Text="OK" Visible="false" />
                </p>
                <p>
                    <dx:ASPxButton ID="ButtonImport" runat="server" Enabled="false" OnClick="ButtonImport_Click" />
                    <dx:ASPxButton ID="ASPxButtonExportTemplate" runat="server" Text="Template" OnClick="ASPxButtonExportTemplate_Click" />
                </p>
                <asp:Panel ID="MainGridPanel" runat="server">
                    <dx:ASPxGridView ID="ASPxGridView1" runat="server" Visible="false" />
                </asp:Panel>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
</asp:Content>
