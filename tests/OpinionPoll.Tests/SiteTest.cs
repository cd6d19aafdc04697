using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Web.UI;
using System.Web.UI.WebControls;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace SOLSADEX.OpinionPoll.Tests
{
    /// <summary>
    /// Each test starts on a fresh copy of the shipped site file, at the path the tests' listpoll setting names.
    /// </summary>
    public abstract class SiteTest
    {
        /// <summary>
        /// Once a control starts Mono's ASP.NET, settings are read as a hosted site's, from web.config in the site's folder:
        /// here the tests' folder, where App.config is also copied as web.config.
        /// </summary>
        static SiteTest()
        {
            AppDomain.CurrentDomain.SetData(".appPath", AppDomain.CurrentDomain.BaseDirectory);
            AppDomain.CurrentDomain.SetData(".appVPath", "/");
            AppDomain.CurrentDomain.SetData(".:!MonoAspNetHostedApp!:.", "yes");
        }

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

        /// <summary>
        /// A user control with each control field holding a blank control of its type, named after the field, on a page
        /// of its own; a grid gets six blank columns.
        /// </summary>
        protected static T Control<T>() where T : UserControl, new()
        {
            T control = new T();
            foreach (FieldInfo field in typeof(T).GetFields(BindingFlags.Instance | BindingFlags.NonPublic).Where(f => typeof(Control).IsAssignableFrom(f.FieldType)))
            {
                Control child = (Control)Activator.CreateInstance(field.FieldType);
                child.ID = field.Name;
                GridView grid = child as GridView;
                for (int i = 0; grid != null && i < 6; i++)
                    grid.Columns.Add(new TemplateField());
                control.Controls.Add(child);
                field.SetValue(control, child);
            }
            new Page { EnableEventValidation = false }.Controls.Add(control);
            return control;
        }

        /// <summary>Runs one of the control's handlers, as its markup wires it.</summary>
        protected static void Call(object control, string handler, object sender, EventArgs e)
        {
            control.GetType().GetMethod(handler, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(control, new[] { sender, e });
        }

        protected static TControl Field<TControl>(object control, string name)
        {
            return (TControl)control.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(control);
        }

        protected static string Render(Control control)
        {
            StringWriter html = new StringWriter();
            control.RenderControl(new HtmlTextWriter(html));
            return html.ToString();
        }

        protected static bool Vote(int pollID, params string[] answers)
        {
            return VoteFrom("127.0.0.1", pollID, answers);
        }

        protected static bool VoteFrom(string address, int pollID, params string[] answers)
        {
            return new PollVoteListAnswer("Poll Votes-" + pollID).AddPollAnswer(
                answers.Select(a => new PollVote { AnswerPicked = a, IPAddress = address }).ToList());
        }
    }
}
