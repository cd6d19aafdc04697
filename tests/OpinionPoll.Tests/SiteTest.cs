using System;
using System.IO;
using System.Linq;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLSADEX.OpinionPoll.Tests
{
    /// <summary>
    /// Each test starts on a fresh copy of the shipped site file, at the path the tests' listpoll setting names.
    /// </summary>
    public abstract class SiteTest
    {
        protected SiteTest()
        {
            string dir = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(dir, "Shipped", "PollSite.xml"), Path.Combine(dir, "TestSite.xml"), true);
        }

        /// <summary>A poll as the admin form fills it.</summary>
        protected static PollMaster Poll(string title, string active = "Yes", int expiresInDays = 7, string multiChoice = "No")
        {
            return new PollMaster
            {
                PollTitle = title,
                ExpireOn = DateTime.Today.AddDays(expiresInDays),
                SortOrder = "As Written",
                IsActive = active,
                AnonymousVote = "Yes",
                MultiChoice = multiChoice
            };
        }

        protected static int AddPoll(string title, string active = "Yes", int expiresInDays = 7, string multiChoice = "No")
        {
            QueryList polls = new QueryList("Polls");
            polls.AddPoll(Poll(title, active, expiresInDays, multiChoice));
            return polls.ViewAllPoll().Single(p => p.PollTitle == title).PollID;
        }

        protected static string AddOption(int pollID, string answer, int sortOrder)
        {
            return new QueryAnswer("Poll Answers").AddAnswer(new PollAnswer { PollID = pollID, Answer = answer, SortOrder = sortOrder });
        }

        protected static bool Vote(int pollID, params string[] answers)
        {
            return new PollVoteListAnswer("Poll Votes-" + pollID).AddPollAnswer(
                answers.Select(a => new PollVote { AnswerPicked = a, IPAddress = "127.0.0.1" }).ToList());
        }
    }
}
