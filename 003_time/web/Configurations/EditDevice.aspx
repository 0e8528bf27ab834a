<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="Configurations_EditDevice" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <h2><asp:Label ID="LabelPageTitle" runat="server" /></h2>
    <p>
        <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
        <dx:ASPxButton ID="ASPxButtonImportMobileMovements" runat="server" Text="Import mobile movements" OnClick="ASPxButtonImportMobileMovements_Click" />
        <asp:ImageButton ID="ImageButtonXLS" runat="server" AlternateText="Excel" OnClick="ImageButtonXLS_Click" />
    </p>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idDevices">
        <Columns>
            <dx:GridViewDataTextColumn Name="name" FieldName="name" />
            <dx:GridViewDataTextColumn Name="ipAddress" FieldName="ipAddress" />
            <dx:GridViewDataTextColumn Name="serialNumber" FieldName="serialNumber" />
            <dx:GridViewDataTextColumn Name="lastCommunication" FieldName="lastCommunication" />
            <dx:GridViewDataTextColumn Name="edit">
                <DataItemTemplate>
                    <asp:ImageButton runat="server" AlternateText="Edit" CommandArgument='<%# Eval("idDevices") %>' OnCommand="ImageEditDevice_Command" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn Name="restart" Caption="Restart">
                <DataItemTemplate>
                    <asp:ImageButton runat="server" AlternateText="Restart" CommandArgument='<%# Eval("idDevices") + ";" + Eval("name") %>' OnCommand="ImageRestartDevice_Command" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn Name="importMovements" Caption="Import movements">
                <DataItemTemplate>
                    <asp:ImageButton runat="server" AlternateText="Import movements" CommandArgument='<%# Eval("idDevices") + ";" + Eval("name") %>' OnCommand="ImageImportMovements_Command" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn Name="importEmployees" Caption="Import employees">
                <DataItemTemplate>
                    <asp:ImageButton runat="server" AlternateText="Import employees" CommandArgument='<%# Eval("idDevices") + ";" + Eval("name") %>' OnCommand="ImageImportEmployees_Command" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
