<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="Configurations_EditHoliday" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <script type="text/javascript">
        function Confirm() {
            var input = document.createElement("input");
            input.type = "hidden";
            input.name = "confirm_value";
            input.value = confirm(<%= HttpUtility.JavaScriptStringEncode(delete, true) %>) ? <%= HttpUtility.JavaScriptStringEncode(yes, true) %> : <%= HttpUtility.JavaScriptStringEncode(no, true) %>;
            document.forms[0].appendChild(input);
        }
    </script>
    <h2><asp:Label ID="LabelPageTitle" runat="server" /></h2>
    <p>
        <dx:ASPxButton ID="ButtonNew" runat="server" OnClick="ButtonNew_Click" />
        <dx:ASPxLabel ID="ASPxLabel4" runat="server" />
        <dx:ASPxComboBox ID="ASPxComboBoxYear" runat="server" AutoPostBack="true" OnSelectedIndexChanged="ASPxComboBoxYear_SelectedIndexChanged" />
        <asp:ImageButton ID="ImageButtonXLS" runat="server" AlternateText="Excel" OnClick="ImageButtonXLS_Click" />
    </p>
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idHolidays">
        <Columns>
            <dx:GridViewDataTextColumn Name="name" FieldName="name" />
            <dx:GridViewDataTextColumn Name="day" FieldName="day" />
            <dx:GridViewDataTextColumn Name="MonthText" FieldName="MonthText" />
            <dx:GridViewDataTextColumn Name="edit">
                <DataItemTemplate>
                    <asp:ImageButton runat="server" AlternateText="Edit" CommandArgument='<%# Eval("idHolidays") %>' OnCommand="ImageEditHoliday_Command" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
            <dx:GridViewDataTextColumn Name="delete">
                <DataItemTemplate>
                    <asp:ImageButton runat="server" AlternateText="Delete" CommandArgument='<%# Eval("idHolidays") + ";" + Eval("name") %>' OnClientClick="Confirm();" OnCommand="ImageDeleteHoliday_Command" />
                </DataItemTemplate>
            </dx:GridViewDataTextColumn>
        </Columns>
    </dx:ASPxGridView>
</asp:Content>
