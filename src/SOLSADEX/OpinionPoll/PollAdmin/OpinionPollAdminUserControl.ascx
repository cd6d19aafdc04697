<%@ Control Language="C#" AutoEventWireup="true" Inherits="SOLSADEX.OpinionPoll.PollAdmin.OpinionPollAdminUserControl" %>
<%@ Register TagPrefix="SharePoint" Namespace="Microsoft.SharePoint.WebControls" Assembly="Microsoft.SharePoint" %>
<style type="text/css">
    .viewdiv { display: block; }
</style>
<p><asp:Label ID="lblMessage" runat="server" /></p>
<asp:GridView ID="grdPoll" runat="server" AutoGenerateColumns="false" OnRowDataBound="grdPoll_DataBound">
    <Columns>
        <asp:TemplateField HeaderText="No"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
        <asp:BoundField DataField="PollTitle" />
        <asp:BoundField DataField="ExpireOn" DataFormatString="{0:d}" />
        <asp:BoundField DataField="CreatedDate" DataFormatString="{0:d}" />
        <asp:BoundField DataField="IsActive" HtmlEncode="false" />
        <asp:TemplateField>
            <ItemTemplate>
                <asp:ImageButton ID="lnkReviewVote" runat="server" OnClick="ReviewVote" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' />
                <asp:ImageButton ID="lnkManageAnswers" runat="server" OnClick="ManageAnswer" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' />
                <asp:ImageButton ID="lnkEdit" runat="server" OnClick="EditPoll" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' />
                <asp:ImageButton ID="lnkRemove" runat="server" OnClick="DeletePoll" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' />
                <asp:ImageButton ID="lnkPublishResult" runat="server" OnClick="PublishResult" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' Visible="false" />
                <asp:ImageButton ID="lnkUnpublishResult" runat="server" OnClick="PublishResult" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' Visible="false" />
                <asp:Label ID="publish" runat="server" Text='<%# Eval("PublishResult") %>' Visible="false" />
            </ItemTemplate>
        </asp:TemplateField>
    </Columns>
</asp:GridView>
<p><asp:LinkButton ID="cmdAddPoll" runat="server" OnClick="cmdAddPoll_Click" CausesValidation="false" /></p>
<div id="fields" runat="server">
    <p><asp:Label ID="lblViewHeader" runat="server" Font-Bold="true" /></p>
    <asp:Menu ID="mnuAddEdit" runat="server" Orientation="Horizontal" OnMenuItemClick="mnuAddEdit_MenuItemClick" />
    <asp:HiddenField ID="idPoll" runat="server" />
    <asp:ValidationSummary ID="vsAddEdit" runat="server" ValidationGroup="addedit" />
    <table>
        <tr>
            <td><asp:Label ID="lblPollTitle" runat="server" AssociatedControlID="txtPollTitle" /></td>
            <td>
                <asp:TextBox ID="txtPollTitle" runat="server" Columns="50" />
                <asp:RequiredFieldValidator ID="rfvTitle" runat="server" ControlToValidate="txtPollTitle" ValidationGroup="addedit" Text="*" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblExpireOn" runat="server" /></td>
            <td>
                <SharePoint:DateTimeControl ID="dtExpire" runat="server" />
                <asp:RequiredFieldValidator ID="cmpValDate" runat="server" ControlToValidate="dtExpireDate" ValidationGroup="addedit" Text="*" />
            </td>
        </tr>
        <tr>
            <td><asp:Label ID="lblPublished" runat="server" AssociatedControlID="chkActive" /></td>
            <td><asp:CheckBox ID="chkActive" runat="server" /></td>
        </tr>
        <tr>
            <td><asp:Label ID="lblMultipleSelection" runat="server" AssociatedControlID="chkMultiSelect" /></td>
            <td><asp:CheckBox ID="chkMultiSelect" runat="server" /></td>
        </tr>
    </table>
</div>
<div id="addeditanswer" runat="server">
    <p><asp:Label ID="lblAddEditAnswer" runat="server" Font-Bold="true" /></p>
    <p><asp:Label ID="lblMessageAnswer" runat="server" /></p>
    <asp:HiddenField ID="idPollAnswer" runat="server" />
    <asp:GridView ID="grdAnswer" runat="server" AutoGenerateColumns="false" OnRowDataBound="grdAnswer_DataBound"
        OnRowEditing="EditAnswer" OnRowCancelingEdit="CancelEdit" OnRowUpdating="UpdateData">
        <Columns>
            <asp:TemplateField HeaderText="No">
                <ItemTemplate>
                    <%# Container.DataItemIndex + 1 %>
                    <asp:Label ID="lblPollID" runat="server" Text='<%# Eval("PollID") %>' Visible="false" />
                    <asp:Label ID="lblAnswerID" runat="server" Text='<%# Eval("ID") %>' Visible="false" />
                </ItemTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate><%# HttpUtility.HtmlEncode(Eval("Answer")) %></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="txtAnswerTitle" runat="server" Text='<%# Eval("Answer") %>' />
                    <asp:RequiredFieldValidator ID="rfvAnswerTitle" runat="server" ControlToValidate="txtAnswerTitle" ValidationGroup="AddUpdate" Text="Option is required" Display="Dynamic" />
                </EditItemTemplate>
                <FooterTemplate>
                    <asp:TextBox ID="txtAnswerTitle" runat="server" />
                    <asp:RequiredFieldValidator ID="rfvAnswerTitle" runat="server" ControlToValidate="txtAnswerTitle" ValidationGroup="AddUpdate" Enabled='<%# grdAnswer.EditIndex < 0 %>' Text="Option is required" Display="Dynamic" />
                </FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate><%# Eval("SortOrder") %></ItemTemplate>
                <EditItemTemplate>
                    <asp:TextBox ID="txtSortOrder" runat="server" Columns="4" Text='<%# Eval("SortOrder") %>' />
                    <asp:RequiredFieldValidator ID="rfvSortOrder" runat="server" ControlToValidate="txtSortOrder" ValidationGroup="AddUpdate" Text="Display order is required" Display="Dynamic" />
                    <asp:CompareValidator ID="cvSortOrder" runat="server" ControlToValidate="txtSortOrder" ValidationGroup="AddUpdate" Operator="DataTypeCheck" Type="Integer" Text="Display order must be a number" Display="Dynamic" />
                </EditItemTemplate>
                <FooterTemplate>
                    <asp:TextBox ID="txtSortOrder" runat="server" Columns="4" />
                    <asp:RequiredFieldValidator ID="rfvSortOrder" runat="server" ControlToValidate="txtSortOrder" ValidationGroup="AddUpdate" Enabled='<%# grdAnswer.EditIndex < 0 %>' Text="Display order is required" Display="Dynamic" />
                    <asp:CompareValidator ID="cvSortOrder" runat="server" ControlToValidate="txtSortOrder" ValidationGroup="AddUpdate" Operator="DataTypeCheck" Type="Integer" Text="Display order must be a number" Display="Dynamic" />
                </FooterTemplate>
            </asp:TemplateField>
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkEditAnswer" runat="server" CommandName="Edit" CausesValidation="false" Text="Edit" />
                    <asp:LinkButton ID="lnkDeleteAnswer" runat="server" OnClick="DeleteData" CausesValidation="false" CommandArgument='<%# Eval("ID") %>' Text="Delete" />
                </ItemTemplate>
                <EditItemTemplate>
                    <asp:LinkButton ID="lnkUpdateAnswer" runat="server" CommandName="Update" ValidationGroup="AddUpdate" Text="Update" />
                    <asp:LinkButton ID="lnkCancelEdit" runat="server" CommandName="Cancel" CausesValidation="false" Text="Cancel" />
                </EditItemTemplate>
                <FooterTemplate>
                    <asp:LinkButton ID="lnkSaveAnswer" runat="server" OnClick="AddData" ValidationGroup="AddUpdate" Text="Add" />
                    <asp:LinkButton ID="lnkCancelAdd" runat="server" OnClick="CancelAdd" CausesValidation="false" Text="Cancel" />
                </FooterTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p>
        <asp:LinkButton ID="lnkAddAnswer" runat="server" OnClick="lnkAddAnswer_Click" CausesValidation="false" />
        <asp:LinkButton ID="lnkCloseAnswer" runat="server" OnClick="lnkCloseAnswer_Click" CausesValidation="false" />
    </p>
</div>
<div id="viewvote" runat="server">
    <p><asp:Label ID="lblViewVote" runat="server" Font-Bold="true" /></p>
    <p><asp:Label ID="lblMessageVote" runat="server" /></p>
    <asp:HiddenField ID="pollIDanswer" runat="server" />
    <asp:GridView ID="grdVote" runat="server" AutoGenerateColumns="false" OnRowDataBound="grdVote_DataBound">
        <Columns>
            <asp:TemplateField HeaderText="No"><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
            <asp:BoundField DataField="Created" />
            <asp:BoundField DataField="IPAddress" />
            <asp:BoundField DataField="AnswerPicked" />
            <asp:TemplateField>
                <ItemTemplate>
                    <asp:LinkButton ID="lnkDeleteVote" runat="server" OnClick="DeleteVote" CausesValidation="false" CommandArgument='<%# Eval("ID") %>' Text="Delete" />
                </ItemTemplate>
            </asp:TemplateField>
        </Columns>
    </asp:GridView>
    <p><asp:LinkButton ID="lnkCloseVote" runat="server" OnClick="lnkCloseVote_Click" CausesValidation="false" /></p>
</div>
