<%@ Control Language="C#" AutoEventWireup="true" Inherits="SOLSADEX.OpinionPoll.OpinionPollVoting.OpinionPollVotingUserControl" %>
<style type="text/css">
    .invisibleDiv { display: none; }
    .visibleDiv, .viewdiv { display: block; }
    .head { font-weight: bold; }
    .bar { display: inline-block; background-color: #9ab; }
    .barmax { background-color: #369; }
    .count { margin: 6px 0; }
</style>
<div>
    <asp:Label ID="lblHeader" runat="server" CssClass="head" />
    <div id="vote" runat="server">
        <p><asp:Label ID="lblQuestion" runat="server" /></p>
        <div id="postresponse" runat="server"><asp:Label ID="lblThankYou" runat="server" Visible="false" /></div>
        <asp:RadioButtonList ID="rbAnswer" runat="server" Visible="false" />
        <asp:RequiredFieldValidator ID="rfvAnswerRb" runat="server" ControlToValidate="rbAnswer" ValidationGroup="submitVote" Enabled="false" Display="Dynamic" />
        <asp:CheckBoxList ID="cbAnswer" runat="server" Visible="false" />
        <asp:CustomValidator ID="rfvAnswerCb" runat="server" OnServerValidate="rfvAnswerCb_OnServerValidate" ValidationGroup="submitVote" Enabled="false" Display="Dynamic" />
        <asp:PlaceHolder ID="phResponse" runat="server" />
        <div id="cnt" runat="server">
            <asp:PlaceHolder ID="phStat" runat="server" />
            <asp:Label ID="lblResultCount" runat="server" Visible="false" />
        </div>
        <asp:Button ID="lnkVote" runat="server" OnClick="lnkVote_Click" ValidationGroup="submitVote" Visible="false" />
        <asp:LinkButton ID="lnkShowResult" runat="server" OnClick="lnkShowResult_Click" CausesValidation="false" Visible="false" />
    </div>
    <div id="previousPoll" runat="server">
        <p><asp:Label ID="lblSeePreviousPoll" runat="server" CssClass="head" Visible="false" /></p>
        <asp:GridView ID="grdPreviousPoll" runat="server" AutoGenerateColumns="false" AllowPaging="true" Visible="false"
            OnPageIndexChanging="grdPreviousPoll_PageIndexChanging" OnRowDataBound="grdPreviousPoll_DataBound">
            <Columns>
                <asp:TemplateField><ItemTemplate><%# Container.DataItemIndex + 1 %></ItemTemplate></asp:TemplateField>
                <asp:BoundField DataField="PollTitle" />
                <asp:BoundField DataField="ExpireOn" DataFormatString="{0:d}" />
                <asp:TemplateField>
                    <ItemTemplate>
                        <asp:LinkButton ID="lnkShowChart" runat="server" OnClick="ShowChart" CausesValidation="false" CommandArgument='<%# Eval("PollID") %>' />
                    </ItemTemplate>
                </asp:TemplateField>
            </Columns>
        </asp:GridView>
        <div id="res" runat="server" class="invisibleDiv">
            <p><asp:Label ID="lblQuestionResult" runat="server" Visible="false" /></p>
            <asp:PlaceHolder ID="phPrevPoll" runat="server" />
            <asp:Label ID="lblResultCountPrev" runat="server" Visible="false" />
        </div>
    </div>
    <p>
        <asp:LinkButton ID="lnkBack" runat="server" OnClick="lnkBack_Click" CausesValidation="false" Visible="false" />
        <asp:LinkButton ID="lnkSeePreviousPoll" runat="server" OnClick="lnkSeePreviousPoll_Click" CausesValidation="false" />
    </p>
</div>
