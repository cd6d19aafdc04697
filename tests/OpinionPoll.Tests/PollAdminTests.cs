/*
 * Tests of the poll administration side: adding, editing, activating, publishing and deleting
 * polls, managing their options and the per-poll vote lists, and error reporting. Each test starts
 * from the fresh site file that SiteTest copies, builds polls through its helpers and reads them
 * back through the same list titles. Data-class calls are checked by the exact message strings
 * they return. The user-control tests build the admin control with blank child controls and call
 * its handlers by name through reflection, so that handler state can be checked without a page
 * request.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Web.UI.WebControls;
using System.Xml.Linq;
using Microsoft.SharePoint.WebControls;
using SOLSADEX.OpinionPoll.PollAdmin;
using Xunit;

namespace SOLSADEX.OpinionPoll.Tests
{
    /// <summary>What the admin user control does, through QueryList, QueryAnswer and PollVoteList.</summary>
    public class PollAdminTests : SiteTest
    {
        /// <summary>
        /// These use the same list titles as SiteTest's AddPoll and AddOption helpers, so the
        /// helpers and these objects read and write the same lists.
        /// </summary>
        private readonly QueryList polls = new QueryList("Polls");
        private readonly QueryAnswer options = new QueryAnswer("Poll Answers");

        [Fact]
        public void AddedPollIsListed()
        {
            Assert.Equal("Poll added successfully", polls.AddPoll(Poll("Best fruit?")));

            PollMaster poll = Assert.Single(polls.ViewAllPoll());
            Assert.Equal("Best fruit?", poll.PollTitle);
            Assert.Equal(System.DateTime.Today.AddDays(7), poll.ExpireOn);
            Assert.Equal("Yes", poll.IsActive);
            Assert.False(poll.PublishResult);
        }

        [Fact]
        public void EditedPollKeepsTheNewValues()
        {
            int id = AddPoll("Best fruit?");
            // Each argument differs from the defaults the poll was added with (active "Yes", 7
            // days, multi-choice "No"), so each assert below shows that a field really changed.
            PollMaster edit = Poll("Best fruit of all?", "No", 9, "Yes");
            edit.PollID = id;

            Assert.Equal("Poll updated successfully", polls.UpdatePoll(edit));

            PollMaster poll = polls.ViewPollByID(id);
            Assert.Equal("Best fruit of all?", poll.PollTitle);
            Assert.Equal(System.DateTime.Today.AddDays(9), poll.ExpireOn);
            Assert.Equal("No", poll.IsActive);
            Assert.Equal("Yes", poll.MultiChoice);
        }

        [Fact]
        public void OnlyOnePollStaysActive()
        {
            // Adding a second active poll is expected to switch the first one off, and
            // re-activating the first by an update switches the second off: at most one poll stays
            // active.
            int first = AddPoll("First");
            int second = AddPoll("Second");
            Assert.Equal("No", polls.ViewPollByID(first).IsActive);
            Assert.Equal("Yes", polls.ViewPollByID(second).IsActive);

            PollMaster edit = Poll("First");
            edit.PollID = first;
            polls.UpdatePoll(edit);
            Assert.Equal("Yes", polls.ViewPollByID(first).IsActive);
            Assert.Equal("No", polls.ViewPollByID(second).IsActive);
        }

        [Fact]
        public void DeletedPollTakesItsOptionsAndVoteList()
        {
            int doomed = AddPoll("Doomed");
            // Kept is added inactive so that Doomed is still the active poll when it is deleted.
            int kept = AddPoll("Kept", "No");
            AddOption(doomed, "Apple", 1);
            AddOption(kept, "Banana", 1);

            Assert.Equal("Poll deleted successfully", polls.DeletePoll(doomed));

            Assert.Equal(new[] { "Kept" }, polls.ViewAllPoll().Select(p => p.PollTitle));
            Assert.Empty(options.ViewPollAnswerByID(doomed));
            Assert.Single(options.ViewPollAnswerByID(kept));
            // Vote writes to the list titled "Poll Votes-" plus the poll ID, so false means
            // Doomed's vote list went with it, while Kept's list still takes votes.
            Assert.False(Vote(doomed, "Apple"));
            Assert.True(Vote(kept, "Banana"));
        }

        [Fact]
        public void EditedPollSavedAgainAfterAFailedSaveIsUpdated()
        {
            int id = AddPoll("Best fruit?");
            // The control gets blank child controls, and a selected menu item with value "save"
            // steers the click handler into saving.
            OpinionPollAdminUserControl admin = Control<OpinionPollAdminUserControl>();
            Menu menu = Field<Menu>(admin, "mnuAddEdit");
            menu.Items.Add(new MenuItem("Save", "save"));
            menu.Items[0].Selected = true;
            DateTimeControl expire = Field<DateTimeControl>(admin, "dtExpire");

            // EditPoll loads poll id into the form. The first click then saves with the expiry
            // cleared, and the second saves with a date. The single poll afterwards shows that the
            // second click updated the edited poll rather than adding a new one.
            Call(admin, "EditPoll", new ImageButton { CommandArgument = id.ToString() }, EventArgs.Empty);
            expire.ClearSelection();
            Call(admin, "mnuAddEdit_MenuItemClick", menu, EventArgs.Empty);
            expire.SelectedDate = DateTime.Today.AddDays(3);
            Call(admin, "mnuAddEdit_MenuItemClick", menu, EventArgs.Empty);

            PollMaster poll = Assert.Single(polls.ViewAllPoll());
            Assert.Equal(DateTime.Today.AddDays(3), poll.ExpireOn);
        }

        [Fact]
        public void PublishToggleShowsAndHidesTheResult()
        {
            // PublishPoll flips the flag on each call: the first call publishes and the second
            // unpublishes, each with its own message.
            int id = AddPoll("Best fruit?");

            Assert.Equal("Poll result published successfully", polls.PublishPoll(id));
            Assert.True(polls.ViewAllPoll().Single().PublishResult);
            Assert.Equal("Poll result unpublished successfully", polls.PublishPoll(id));
            Assert.False(polls.ViewAllPoll().Single().PublishResult);
        }

        [Fact]
        public void OptionIsAddedUpdatedAndDeleted()
        {
            int id = AddPoll("Best fruit?");

            // The option text is given with surrounding spaces and is expected back trimmed to
            // "Apple". The first option of a poll also makes its vote list, as the message says.
            Assert.Equal("Option added successfully and new vote list created", AddOption(id, " Apple ", 1));
            PollAnswer apple = Assert.Single(options.ViewPollAnswerByID(id));
            Assert.Equal("Apple", apple.Answer);

            // apple still carries the ID it was read with, which is what lets UpdateAnswer and
            // DeleteAnswer find the stored item.
            apple.Answer = "Green apple";
            apple.SortOrder = 2;
            Assert.Equal("Option successfully updated", options.UpdateAnswer(apple));
            PollAnswer updated = Assert.Single(options.ViewPollAnswerByID(id));
            Assert.Equal("Green apple", updated.Answer);
            Assert.Equal(2, updated.SortOrder);

            Assert.Equal("Option deleted successfully", options.DeleteAnswer(apple.ID));
            Assert.Empty(options.ViewPollAnswerByID(id));
        }

        [Fact]
        public void OptionsEditedByTwoAdministratorsStayWithTheirPolls()
        {
            int one = AddPoll("One");
            int two = AddPoll("Two");
            AddOption(one, "One-A", 1);
            AddOption(two, "Two-A", 1);
            OpinionPollAdminUserControl first = Control<OpinionPollAdminUserControl>();
            OpinionPollAdminUserControl second = Control<OpinionPollAdminUserControl>();

            // Each control opens the options of a different poll. Row 0 of the first control must
            // then still belong to poll One, so the poll each control manages can't be shared
            // between instances.
            Call(first, "ManageAnswer", new ImageButton { CommandArgument = one.ToString() }, EventArgs.Empty);
            Call(second, "ManageAnswer", new ImageButton { CommandArgument = two.ToString() }, EventArgs.Empty);
            Call(first, "EditAnswer", null, new GridViewEditEventArgs(0));

            Assert.Equal("One-A", ((List<PollAnswer>)Field<GridView>(first, "grdAnswer").DataSource).Single().Answer);
        }

        [Fact]
        public void FirstOptionWithoutTheVoteListTemplateReportsAnError()
        {
            // Removes the first ListTemplate element from this test's fresh site copy, so no
            // custom template exists to build a vote list from.
            string site = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "TestSite.xml");
            XDocument withoutTemplate = XDocument.Load(site);
            withoutTemplate.Root.Element("ListTemplate").Remove();
            withoutTemplate.Save(site);
            int id = AddPoll("Best fruit?");

            Assert.StartsWith("Error: ", AddOption(id, "Apple", 1));
            Assert.False(Vote(id, "Apple"));
        }

        [Fact]
        public void VoteListIsMadeOncePerPoll()
        {
            int id = AddPoll("Best fruit?");
            AddOption(id, "Apple", 1);
            // The vote list is made with the first option. The second option's message lacks the
            // "new vote list created" part, CreateVoteList reports false for an existing list, and
            // the earlier vote surviving shows the list was not replaced.
            Vote(id, "Apple");

            Assert.Equal("Option added successfully", AddOption(id, "Banana", 2));
            Assert.False(options.CreateVoteList(id));
            Assert.Single(new PollVoteList().GetResult(id));
        }

        [Fact]
        public void VotesAreListedAndOneDeleted()
        {
            int id = AddPoll("Best fruit?");
            AddOption(id, "Apple", 1);
            Vote(id, "Apple", "Banana");
            // A vote with an empty address is still expected to be stored and listed.
            VoteFrom("", id, "Apple");
            PollVoteList votes = new PollVoteList();

            List<PollVote> listed = votes.GetResult(id);
            Assert.Equal(new[] { "Apple", "Banana", "Apple" }, listed.Select(v => v.AnswerPicked));
            Assert.Equal("127.0.0.1", listed[0].IPAddress);
            Assert.Equal(id, listed[0].PollID);

            // DeleteVote takes the vote's ID and the poll ID, which names the vote list to delete
            // from.
            Assert.Equal("Vote successfully deleted", votes.DeleteVote(listed[0].ID, id));
            Assert.Equal(new[] { "Banana", "Apple" }, votes.GetResult(id).Select(v => v.AnswerPicked));
        }

        [Fact]
        public void UnknownListOrItemGivesErrorMessage()
        {
            // Each call names a list or an item that the fresh site is expected to lack; poll 42
            // also has no vote list. The error has to come back as an "Error: " message rather
            // than as an exception.
            Assert.StartsWith("Error: ", new QueryList("No such list").AddPoll(Poll("Best fruit?")));
            Assert.StartsWith("Error: ", polls.PublishPoll(42));
            Assert.StartsWith("Error: ", options.UpdateAnswer(new PollAnswer { ID = 42, Answer = "Apple" }));
            Assert.StartsWith("Error: ", new PollVoteList().DeleteVote(1, 42));
        }
    }
}
