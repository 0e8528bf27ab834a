<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="time.track.portal.Users.ListProfile" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <asp:Panel ID="MainPanel" runat="server">
        <h2><asp:Label ID="LabelPageTitle" runat="server" /></h2>
        <asp:UpdatePanel ID="UpdatePanel1" runat="server">
            <ContentTemplate>
                <p>
                    <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click1" />
                    <asp:ImageButton ID="ImageButtonXLS" runat="server" AlternateText="Excel" OnClick="ImageButtonXLS_Click" />
                </p>
                <dx:ASPxGridView ID="GridViewEditService" runat="server">
                    <Columns>
                        <dx:GridViewDataTextColumn Caption="Nome" FieldName="name" />
                        <dx:GridViewDataTextColumn Caption="Descrição" FieldName="description" />
                        <dx:GridViewDataTextColumn Caption="Editar">
                            <DataItemTemplate>
                                <asp:ImageButton runat="server" AlternateText="Edit" CommandArgument='<%# Eval("idRoles") + ";" + Eval("name") %>' OnCommand="ImageEditProfile_Command" />
                            </DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                        <dx:GridViewDataTextColumn Caption="Copiar">
                            <DataItemTemplate>
                                <asp:ImageButton runat="server" AlternateText="Copy" CommandArgument='<%# Eval("idRoles") + ";" + Eval("name") %>' OnCommand="ImageButtonCopy_Command" />
                            </DataItemTemplate>
                        </dx:GridViewDataTextColumn>
                    </Columns>
                </dx:ASPxGridView>
            </ContentTemplate>
        </asp:UpdatePanel>
    </asp:Panel>
</asp:Content>
