<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="Schedules_AddSchedules" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="id">
        <Columns>
            <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
            <dx:GridViewDataTextColumn Caption="Type" FieldName="breakTypeString" />
            <dx:GridViewDataTextColumn Caption="Exit" FieldName="exitHour" />
            <dx:GridViewDataTextColumn Caption="Entry" FieldName="entryHour" />
            <dx:GridViewDataTextColumn Caption="Duration" FieldName="duration" />
            <dx:GridViewDataTextColumn Caption="Tolerance" FieldName="tolerance" />
            <dx:GridViewDataTextColumn Caption="Counts to remove lunch hour" FieldName="countToRemoveLunchHour" />
            <dx:GridViewDataTextColumn Caption="Process time and punches" FieldName="proccessTimeAndMovs" />
        </Columns>
    </dx:ASPxGridView>
    <p>Type <dx:ASPxComboBox ID="ASPxComboBoxBreakType" runat="server" /></p>
    <p>
        Exit <dx:ASPxTimeEdit ID="ASPxTimeEditBreakStart" runat="server" placeholder="HH:mm" />
        Entry <dx:ASPxTimeEdit ID="ASPxTimeEditBreakEnd" runat="server" placeholder="HH:mm" />
        Duration <dx:ASPxTimeEdit ID="ASPxTimeEditBreakDuration" runat="server" placeholder="HH:mm" />
        Tolerance <dx:ASPxTimeEdit ID="ASPxTimeEditBreakTolerance" runat="server" placeholder="HH:mm" />
    </p>
    <p>
        <dx:ASPxCheckBox ID="ASPxCheckBoxCountToRemoveLunchHour" runat="server" Text="Counts to remove lunch hour" />
        <dx:ASPxCheckBox ID="ASPxCheckBoxProccessTimeAndMovs" runat="server" Text="Process time and punches" />
    </p>
    <p>
        <dx:ASPxButton ID="ButtonChange" runat="server" Text="Change" OnClick="ButtonChange_Click" />
        <dx:ASPxButton ID="ButtonDelete" runat="server" Text="Delete" OnClick="ButtonDelete_Click" />
        <dx:ASPxButton ID="ButtonSave" runat="server" Text="Save" />
    </p>
</asp:Content>
