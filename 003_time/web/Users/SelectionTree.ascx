<%@ Control Language="C#" AutoEventWireup="true" Inherits="time.track.portal.Users.SelectionTree" %>
<dx:ASPxDropDownEdit ID="ddNodes" runat="server" OnTextChanged="ddNodes_TextChanged">
    <DropDownWindowTemplate>
        <dx:ASPxTreeList ID="TreeDeps" runat="server" KeyFieldName="Id" ParentFieldName="FatherId">
            <Columns>
                <dx:TreeListDataColumn FieldName="Name" />
            </Columns>
        </dx:ASPxTreeList>
    </DropDownWindowTemplate>
</dx:ASPxDropDownEdit>
