<%@ Page Language="C#" MasterPageFile="~/MasterPage.master" AutoEventWireup="true" Inherits="PanelEditApprovals" %>
<asp:Content ContentPlaceHolderID="MainContent" runat="server">
    <script type="text/javascript">
        function Justify(field, question) {
            if (!confirm(question)) return false;
            document.getElementById(field).value = prompt(<%= HttpUtility.JavaScriptStringEncode(time.track.logic.Resources.Localization.Resx.Justification, true) %>, '') || '';
            return true;
        }
    </script>
    <h2><%= textMoviments %></h2>
    <asp:HiddenField ID="SendA" runat="server" ClientIDMode="Static" />
    <asp:HiddenField ID="SendB" runat="server" ClientIDMode="Static" />
    <p><dx:ASPxCheckBox ID="ASPxCheckBoxAdminApproval" runat="server" Text="Admin approval" /></p>
    <dx:ASPxPageControl ID="ASPxPageControl1" runat="server">
        <dx:TabPage runat="server">
            <dx:ASPxGridView ID="ASPxGridView1" runat="server" KeyFieldName="idMoviments">
                <Columns>
                    <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                    <dx:GridViewDataDateColumn Name="date" FieldName="date" />
                    <dx:GridViewDataTextColumn Name="movimentType" FieldName="movimentType" />
                    <dx:GridViewDataTextColumn Name="mtName" FieldName="mtName" />
                    <dx:GridViewDataTextColumn Name="justification" FieldName="justification" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="ASPxButtonApproveSelected" runat="server" Text="Approve" OnClientClick="return confirm(questionApprove);" OnClick="ASPxButtonApproveSelected_Click" />
            <dx:ASPxButton ID="ASPxButtonDeleteSelected" runat="server" Text="Reject" OnClientClick="return confirm(questionDelete);" OnClick="ASPxButtonDeleteSelected_Click" />
        </dx:TabPage>
        <dx:TabPage runat="server">
            <dx:ASPxGridView ID="ASPxGridViewAbsences" runat="server" KeyFieldName="idAbsences">
                <Columns>
                    <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                    <dx:GridViewDataTextColumn Name="idReasons" FieldName="nameReason" />
                    <dx:GridViewDataDateColumn Name="startDate" FieldName="startDate" />
                    <dx:GridViewDataDateColumn Name="endDate" FieldName="endDate" />
                    <dx:GridViewDataTextColumn Name="justify" FieldName="justify" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="ASPxButtonApproveSelectedAbsences" runat="server" OnClientClick="return Justify('SendA', questionApprove);" Text="Approve" OnClick="ASPxButtonApproveSelectedAbsences_Click" />
            <dx:ASPxButton ID="ASPxButtonDeleteSelectedAbsences" runat="server" OnClientClick="return Justify('SendA', questionDelete);" Text="Reject" OnClick="ASPxButtonDeleteSelectedAbsences_Click" />
        </dx:TabPage>
        <dx:TabPage runat="server">
            <dx:ASPxGridView ID="ASPxGridViewVacations" runat="server" KeyFieldName="idVacations">
                <Columns>
                    <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                    <dx:GridViewDataDateColumn Name="startDate" FieldName="startDate" />
                    <dx:GridViewDataDateColumn Name="endDate" FieldName="endDate" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="ASPxButtonApproveSelectedVacations" runat="server" OnClientClick="return Justify('SendB', questionApprove);" Text="Approve" OnClick="ASPxButtonApproveSelectedVacations_Click" />
            <dx:ASPxButton ID="ASPxButtonDeleteSelectedVacations" runat="server" OnClientClick="return Justify('SendB', questionDelete);" Text="Reject" OnClick="ASPxButtonDeleteSelectedVacations_Click" />
        </dx:TabPage>
        <dx:TabPage runat="server">
            <dx:ASPxGridView ID="ASPxGridViewExtraHours" runat="server" KeyFieldName="idWorkResume" OnRowUpdating="ASPxGridViewExtraHours_RowUpdating">
                <Columns>
                    <dx:GridViewCommandColumn ShowEditButton="true" />
                    <dx:GridViewDataDateColumn Name="date" FieldName="date" />
                    <dx:GridViewDataTextColumn Name="extraHours" Caption="Extra hours" FieldName="extraHours" />
                    <dx:GridViewDataTextColumn Name="extraHoursAproved" FieldName="extraHoursAproved" />
                    <dx:GridViewDataTextColumn Name="compensation" FieldName="compensation" />
                    <dx:GridViewDataTextColumn Name="fundament" FieldName="fundament" />
                    <dx:GridViewDataTextColumn Name="validationObs" FieldName="validationObs" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="ButtonSave" runat="server" OnClick="ButtonSave_Click" />
        </dx:TabPage>
        <dx:TabPage runat="server">
            <dx:ASPxGridView ID="ASPxGridViewPackageHours" runat="server" KeyFieldName="idHoursPackageResume">
                <Columns>
                    <dx:GridViewCommandColumn ShowSelectCheckbox="true" />
                    <dx:GridViewDataDateColumn Name="date" FieldName="date" />
                    <dx:GridViewDataTextColumn Name="total" FieldName="total" />
                    <dx:GridViewDataTextColumn Name="totalHours" FieldName="totalHours" />
                </Columns>
            </dx:ASPxGridView>
            <dx:ASPxButton ID="ASPxButtonApproveSelectedPackageHours" runat="server" Text="Approve" OnClientClick="return confirm(questionApprove);" OnClick="ASPxButtonApproveSelectedPackageHours_Click" />
            <dx:ASPxButton ID="ASPxButtonDeleteSelectedPackageHours" runat="server" Text="Reject" OnClientClick="return confirm(questionDelete);" OnClick="ASPxButtonDeleteSelectedPackageHours_Click" />
        </dx:TabPage>
    </dx:ASPxPageControl>
    <script type="text/javascript">
        var questionApprove = <%= HttpUtility.JavaScriptStringEncode(questionApprove, true) %>, questionDelete = <%= HttpUtility.JavaScriptStringEncode(questionDelete, true) %>;
    </script>
</asp:Content>
