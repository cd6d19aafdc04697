/*
 * Tests of the voting side: which poll is offered for voting, how votes are counted, how option
 * text reaches the page, and which polls are listed as closed. Each test starts from the fresh
 * site file of SiteTest and adds its polls and options through its helpers. Two tests build the
 * voting user control with blank child controls, run its handlers by name, and check the rendered
 * HTML.
 */
using System;
using System.Linq;
using System.Web.UI.WebControls;
using SOLSADEX.OpinionPoll.OpinionPollVoting;
using Xunit;

namespace SOLSADEX.OpinionPoll.Tests
{
    /// <summary>What the voting user control does, through PollVoteListAnswer.</summary>
    public class VotingTests : SiteTest
    {
        /// <summary>
        /// Here the object is made from the poll and answer list titles, whereas SiteTest's Vote
        /// makes one from a single vote list title.
        /// </summary>
        private readonly PollVoteListAnswer voting = new PollVoteListAnswer("Polls", "Poll Answers");

        [Fact]
        public void ActivePollIsOfferedWithItsOptions()
        {
            int id = AddPoll("Best colour?", multiChoice: "Yes");
            // The options are added out of their sort order, so the assert orders by SortOrder
            // rather than relying on the order in which they were stored.
            AddOption(id, "Red", 2);
            AddOption(id, "Green", 1);

            PollMasterAnswer active = voting.GetActivePoll();

            Assert.Equal(id, active.PollID);
            Assert.Equal("Best colour?", active.PollTitle);
            Assert.Equal("Yes", active.MultiChoice);
            Assert.Equal(new[] { "Green", "Red" }, active.PollAnswerList.OrderBy(a => a.SortOrder).Select(a => a.Answer));
        }

        [Fact]
        public void ExpiredOrInactivePollIsNotOffered()
        {
            // One poll expired yesterday and the other is inactive. Neither is offered, and an
            // empty result (ID 0, null title) is expected rather than null.
            AddOption(AddPoll("Expired", "Yes", -1), "Red", 1);
            AddOption(AddPoll("Inactive", "No"), "Red", 1);

            PollMasterAnswer active = voting.GetActivePoll();

            Assert.Equal(0, active.PollID);
            Assert.Null(active.PollTitle);
        }

        [Fact]
        public void CastVotesAreCounted()
        {
            int id = AddPoll("Best fruit?");
            AddOption(id, "Apple", 1);
            AddOption(id, "Banana", 2);

            // Banana gets two votes and Apple one, plus the blank-address Apple below, giving 2
            // each.
            Assert.True(Vote(id, "Banana", "Banana", "Apple"));
            // A voter whose address can't be read is counted too.
            Assert.True(VoteFrom("", id, "Apple"));

            Assert.Equal(new[] { "Apple 2", "Banana 2" }, voting.CalcResult(id).Select(r => r.Item + " " + r.TotalCount));
        }

        [Fact]
        public void OptionTextIsShownAsTextAndItsVoteCounted()
        {
            int id = AddPoll("Best show?");
            AddOption(id, "Tom & <Jerry>", 1);
            OpinionPollVotingUserControl page = Control<OpinionPollVotingUserControl>();

            Call(page, "Page_Load", page, EventArgs.Empty);
            RadioButtonList choices = Field<RadioButtonList>(page, "rbAnswer");
            // The option text must be HTML-encoded both in the choices and in the result after a
            // vote.
            Assert.Contains("Tom &amp; &lt;Jerry&gt;", Render(choices));
            choices.SelectedIndex = 0;
            Call(page, "lnkVote_Click", page, EventArgs.Empty);

            Assert.Contains("Tom &amp; &lt;Jerry&gt;<br />1 vote", Render(Field<PlaceHolder>(page, "phStat")));
        }

        [Fact]
        public void ActivePollWithAnEmptyFieldStillShowsItsQuestion()
        {
            // MultiChoice is null, so the stored poll lacks that field entirely: null converts to
            // an empty string, which the stub's setter removes.
            new QueryList("Polls").AddPoll(Poll("Best show?", multiChoice: null));
            OpinionPollVotingUserControl page = Control<OpinionPollVotingUserControl>();

            Call(page, "Page_Load", page, EventArgs.Empty);

            Assert.Equal("Best show?", Field<Label>(page, "lblQuestion").Text);
        }

        [Fact]
        public void ResultCountsEveryOptionInDisplayOrder()
        {
            int id = AddPoll("Best fruit?");
            AddOption(id, "Cherry", 3);
            AddOption(id, "Apple", 1);
            AddOption(id, "Banana", 2);
            // Durian is no option, so it is counted nowhere. Every option is still listed, even
            // with 0 votes, in SortOrder order rather than in the order it was added.
            Vote(id, "Banana", "Durian");

            Assert.Equal(new[] { "Apple 0", "Banana 1", "Cherry 0" }, voting.CalcResult(id).Select(r => r.Item + " " + r.TotalCount));
        }

        [Fact]
        public void PreviousPollsAreClosedPublishedPollsLatestExpiryFirst()
        {
            QueryList polls = new QueryList("Polls");
            // Early expired 9 days ago and Late 2 days ago, and both are published. Unpublished is
            // excluded by its flag and Open by being active and unexpired, which leaves Late (-2)
            // ahead of Early (-9).
            int early = AddPoll("Early", "No", -9);
            int late = AddPoll("Late", "No", -2);
            AddPoll("Unpublished", "No", -5);
            int open = AddPoll("Open", "Yes", 5);
            polls.PublishPoll(early);
            polls.PublishPoll(late);
            polls.PublishPoll(open);

            Assert.Equal(new[] { "Late", "Early" }, voting.ViewAllPoll().Select(p => p.PollTitle));
            Assert.Equal("Late", voting.ViewPollByID(late).PollTitle);
        }
    }
}
