/*
 * Shows the active opinion poll, records a visitor's vote and draws percentage bar charts for the
 * current poll or for earlier ones. On the first request LoadQuestionResponse fills either a
 * checkbox list or a radio list from the active poll and stores its ID and multi-choice flag in
 * ViewState, which lnkVote_Click and lnkShowResult_Click read back on later postbacks. A vote
 * becomes one PollVote per chosen answer, tagged with the client IP, and is saved to a list whose
 * name is built from the poll ID; the results view is then shown. Earlier polls are listed in a
 * paged grid whose row links call ShowChart, which reuses GenerateBarChart with another
 * placeholder. Sections are shown and hidden both through Visible and by swapping the
 * "visibleDiv"/"invisibleDiv" CSS classes on the container divs.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using System.Web.UI.HtmlControls;

namespace SOLSADEX.OpinionPoll.OpinionPollVoting
{
    public partial class OpinionPollVotingUserControl : UserControl
    {
        /// <summary>
        /// Runs setup only on the first request; postbacks keep their state through the controls.
        /// LoadQuestionResponse returns false when the active poll has an empty title, and the
        /// fallback text is then set here, because LoadControlText is skipped.
        /// </summary>
        protected void Page_Load(object sender, EventArgs e)
        {
            if (!IsPostBack)
            {
                if (LoadQuestionResponse())
                {
                    postresponse.Visible = false;
                    LoadControlText();
                }
                else
                {
                    lblQuestion.Text = "No active poll at the moment";
                    lnkSeePreviousPoll.Text = "See previous polls";
                    lblSeePreviousPoll.Text = "See Previous Polls";
                    previousPoll.Attributes.Add("class", "invisibleDiv");
                    cnt.Attributes.Remove("class");
                }
            }
        }

        /// <summary>
        /// The grid's data is not kept across postbacks, so every page change reloads the full poll
        /// list from ViewAllPoll before binding. The res chart area is hidden so that a chart for a
        /// poll chosen on the previous page does not stay on screen.
        /// </summary>
        protected void grdPreviousPoll_PageIndexChanging(Object sender, GridViewPageEventArgs e)
        {
            res.Attributes.Remove("class");
            res.Attributes.Add("class", "invisibleDiv");

            grdPreviousPoll.PageIndex = e.NewPageIndex;

            PollVoteListAnswer pollAnswerVoteList = new PollVoteListAnswer("Polls",
                "Poll Answers");
            List<PollMaster> _pollList = pollAnswerVoteList.ViewAllPoll();

            grdPreviousPoll.DataSource = _pollList;
            grdPreviousPoll.DataBind();
        }

        /// <summary>
        /// Relies on the pollID string that LoadQuestionResponse stored in ViewState.
        /// </summary>
        protected void lnkShowResult_Click(object sender, EventArgs e)
        {
            //load stat
            int _pollID = Convert.ToInt32(this.ViewState["pollID"].ToString());
            // Controls added to phStat are not added again on later postbacks, so the chart
            // appears only in this response.
            GenerateBarChart(_pollID, phStat);

            phResponse.Visible = false;
            cbAnswer.Visible = false;
            rbAnswer.Visible = false;
            lnkBack.Visible = true;
            lnkShowResult.Visible = false;
            lnkVote.Visible = false;
            lblQuestion.Visible = true;

            cnt.Attributes.Remove("class");
            cnt.Attributes.Add("class", "visibleDiv count");

            if (lblThankYou.Visible == true)
            {
                lblThankYou.Visible = false;
            }
        }

        /// <summary>
        /// Makes two passes over the results: the first sums the total and finds the highest count,
        /// and the second builds one table row per answer with a percent label, a bar and the
        /// answer text. Which total label is filled depends on the placeholder: an ID of "phStat"
        /// sets the current-poll label, and any other ID sets the previous-poll label.
        /// </summary>
        private void GenerateBarChart(Int32 pollID, PlaceHolder ph)
        {
            PollVoteListAnswer pollVote = new PollVoteListAnswer("Polls",
                "Poll Answers");
            List<ResultVote> pollResults = pollVote.CalcResult(pollID);

            int total = 0;
            int maxVote = 0;

            foreach (ResultVote resultVote in pollResults)
            {
                total += resultVote.TotalCount;
                if (resultVote.TotalCount > maxVote)
                {
                    maxVote = resultVote.TotalCount;
                }
            }

            if (ph.ID.Equals("phStat"))
            {
                lblResultCount.Text = "Total vote(s): " + string.Format("{0:n0}", total);
                lblResultCount.Visible = true;
            }
            else
            {
                lblResultCountPrev.Text = "Total vote(s): " + string.Format("{0:n0}", total);
                lblResultCountPrev.Visible = true;
            }

            Table t = new Table();

            foreach (ResultVote resultVote in pollResults)
            {

                //Create new row  
                TableRow row = new TableRow();

                //create new cell
                TableCell cell = new TableCell();
                TableCell cell1 = new TableCell();
                Label lbl = new Label();

                decimal percent = decimal.MinValue;
                // Decimal division by zero throws, so a poll with no votes shows 0% for every
                // answer.
                if (total != 0)
                {
                    // Example: counts 3 and 1 give a total of 4, so the answers show 75% and 25%.
                    // Counts 1, 1 and 1 give 33.33 each, which is truncated to 33, so the shown
                    // percentages can add up to less than 100.
                    percent = ((decimal)resultVote.TotalCount / total) * 100;
                }
                else
                {
                    percent = 0;
                }

                lbl.Text = string.Format("{0} %", ((int)percent).ToString());
                lbl.CssClass = "head";

                Label bar = new Label();
                // The bar width is the same truncated percentage, taken as a share of its cell.
                bar.Width = Unit.Percentage((int)percent);
                bar.Text = "&nbsp;";

                // Every answer whose count equals maxVote gets "barmax", so ties highlight several
                // bars, and when all counts are 0 every bar is highlighted.
                switch (resultVote.TotalCount)
                {
                    case int i when i.Equals(maxVote):
                        bar.CssClass = "bar barmax";
                        break;
                    default:
                        bar.CssClass = "bar";
                        break;
                }

                cell.Controls.Add(lbl);
                cell1.Controls.Add(bar);
                cell.Width = Unit.Pixel(45);
                cell1.Width = Unit.Pixel(50);

                TableCell cell2 = new TableCell();
                // The answer text is HTML-encoded because cell Text is rendered without encoding.
                cell2.Text = HttpUtility.HtmlEncode(resultVote.Item) + "<br />" + resultVote.TotalCount.ToString() + " vote";

                //add cell to row
                row.Cells.Add(cell);
                row.Cells.Add(cell1);
                row.Cells.Add(cell2);

                //add row to table
                t.Rows.Add(row);
            }

            ph.Controls.Add(t);
        }

        /// <summary>
        /// Reloads the active poll, which refills the answer lists and ViewState, then hides the
        /// results, the previous-poll grid and the thank-you text and shows the voting div again.
        /// </summary>
        protected void lnkBack_Click(object sender, EventArgs e)
        {
            LoadQuestionResponse();
            lnkSeePreviousPoll.Visible = true;
            this.grdPreviousPoll.Visible = false;
            this.lblSeePreviousPoll.Visible = false;
            this.lblQuestionResult.Visible = false;
            this.lblResultCount.Visible = false;
            this.lblResultCountPrev.Visible = false;
            this.lblThankYou.Visible = false;
            res.Attributes.Remove("class");
            res.Attributes.Add("class", "invisibleDiv");
            cnt.Attributes.Add("class", "invisibleDiv");
            vote.Attributes.Remove("class");
            vote.Attributes.Add("class", "viewdiv");
        }

        /// <summary>
        /// Valid as soon as any one checkbox is selected; this supplies the at-least-one check for
        /// the checkbox list.
        /// </summary>
        protected void rfvAnswerCb_OnServerValidate(object sender, ServerValidateEventArgs e)
        {
            foreach (ListItem i in cbAnswer.Items)
            {
                if (i.Selected == true)
                {
                    e.IsValid = true;
                    return;
                }
            }
            e.IsValid = false;
        }

        /// <summary>
        /// The sender must be a LinkButton whose CommandArgument holds the poll ID, as with the
        /// grid's row links. The chart goes into phPrevPoll, so GenerateBarChart fills
        /// lblResultCountPrev.
        /// </summary>
        protected void ShowChart(object sender, EventArgs e)
        {
            //get list of poll id and create dynamic chart
            LinkButton lnk = sender as LinkButton;

            int _pollID = Convert.ToInt32(lnk.CommandArgument);

            PollVoteListAnswer pollVote = new PollVoteListAnswer("Polls",
            "Poll Answers");

            PollMaster _poll = pollVote.ViewPollByID(_pollID);
            lblQuestionResult.Text = _poll.PollTitle;
            lblQuestionResult.Visible = true;
            res.Attributes.Add("class", "viewdiv visibleDiv");
            GenerateBarChart(_pollID, phPrevPoll);

        }

        /// <summary>
        /// Runs only when the "submitVote" validation group passes. In multi-choice mode each
        /// checked item becomes its own PollVote. In single-choice mode the handler returns without
        /// saving when no radio item is chosen.
        /// </summary>
        protected void lnkVote_Click(object sender, EventArgs e)
        {
            Page.Validate("submitVote");

            if (Page.IsValid == true)
            {
                List<PollVote> _listPollVote = new List<PollVote>();

                if (this.ViewState["multichoice"].ToString() == "Yes")
                {
                    foreach (ListItem item in cbAnswer.Items)
                    {
                        if (item.Selected)
                        {
                            PollVote _pollVote = new PollVote();
                            _pollVote.AnswerPicked = item.Value;
                            _pollVote.IPAddress = GetIpAddress();
                            _listPollVote.Add(_pollVote);
                        }
                    }

                    rfvAnswerCb.Enabled = false;
                }
                else
                {
                    if (rbAnswer != null && rbAnswer.SelectedItem != null)
                    {

                        PollVote _pollVote = new PollVote();
                        _pollVote.AnswerPicked = rbAnswer.SelectedItem.Value;
                        _pollVote.IPAddress = GetIpAddress();
                        _listPollVote.Add(_pollVote);
                        rfvAnswerRb.Enabled = false;
                    }
                    else
                        return;
                }

                if (this.ViewState["pollID"] != null)
                {
                    // Each poll keeps its votes in a separate list; for example, poll ID 7 uses
                    // "Poll Votes-7".
                    string pollVoteListName = "Poll Votes-" + this.ViewState["pollID"].ToString();

                    PollVoteListAnswer pollVoteAnswer = new PollVoteListAnswer(pollVoteListName);

                    // The post-vote layout is applied only when the save reports success. The vote
                    // link is hidden and the results are shown in either case.
                    if (pollVoteAnswer.AddPollAnswer(_listPollVote))
                    {
                        postresponse.Visible = true;
                        lblQuestion.Visible = false;
                        rbAnswer.Visible = false;
                        cbAnswer.Visible = false;
                        phResponse.Visible = false;

                    }
                }

                lnkVote.Visible = false;

                // Reuses the result handler to draw the chart and switch the view. That handler
                // hides lblThankYou, so the label must be made visible after this call.
                lnkShowResult_Click(this, EventArgs.Empty);
                lblThankYou.Visible = true;
            }

        }

        /// <summary>
        /// Keeps the results counter and the previous-poll section hidden until the user asks for
        /// them.
        /// </summary>
        private void LoadControlText()
        {
            lblHeader.Text = "Opinion Poll";
            lblThankYou.Text = "Thank you for voting";
            lnkVote.Text = "Submit my vote";
            lnkBack.Text = "Back to poll";
            lnkShowResult.Text = "View Result";
            lnkSeePreviousPoll.Text = "See previous poll";
            lblSeePreviousPoll.Text = "See Previous Poll";
            cnt.Attributes.Add("class", "invisibleDiv");
            previousPoll.Attributes.Add("class", "invisibleDiv");
        }

        private string GetIpAddress()
		{
			string result = string.Empty;
			
			try
			{
				string forwardedHeader = Request.ServerVariables["HTTP_X_FORWARDED_FOR"];
				if (!string.IsNullOrEmpty(forwardedHeader))
				{
					result = forwardedHeader.Split(',')[0];
				}
				else
				{
					result = Request.ServerVariables["REMOTE_ADDR"];
				}

			}
			catch(Exception)
			{
				return string.Empty;
			}

			return result;
		}

        /// <summary>
        /// Returns true whenever the active poll has a non-empty title, even if its answer list is
        /// null. In that case no answer controls are filled and no ViewState values are stored.
        /// </summary>
        private bool LoadQuestionResponse()
        {
            PollVoteListAnswer pollAnswerVoteList = new PollVoteListAnswer("Polls",
                "Poll Answers");
            PollMasterAnswer _activePoll = pollAnswerVoteList.GetActivePoll();

            //polllist name
            if (!string.IsNullOrEmpty(_activePoll.PollTitle))
            {

                // The null-conditional makes sortedAnswers null when there is no answer list, but
                // it is only enumerated inside the non-null check below.
                var sortedAnswers = _activePoll.PollAnswerList?.OrderBy(poll => poll.SortOrder);

                lblQuestion.Text = _activePoll.PollTitle;

                //for response
                if (_activePoll.PollAnswerList != null)
                {
                    // Only the exact value "Yes" selects checkboxes; any other value gives a radio
                    // list.
                    if (_activePoll.MultiChoice.Equals("Yes"))
                    {
                        cbAnswer.Items.Clear();

                        foreach (PollAnswer _answer in sortedAnswers)
                        {
                            // Only the display text is HTML-encoded; the raw answer is the item
                            // value, so votes store the unencoded text.
                            ListItem item = new ListItem(HttpUtility.HtmlEncode(_answer.Answer), _answer.Answer);
                            cbAnswer.Items.Add(item);

                        }
                        rfvAnswerCb.Enabled = true;
                        rfvAnswerCb.ErrorMessage = "Vote is required";
                        cbAnswer.Visible = true;
                    }
                    else
                    {
                        rbAnswer.Items.Clear();

                        foreach (PollAnswer _answer in sortedAnswers)
                        {
                            ListItem item = new ListItem(HttpUtility.HtmlEncode(_answer.Answer), _answer.Answer);
                            rbAnswer.Items.Add(item);
                        }
                        rfvAnswerRb.Enabled = true;
                        rfvAnswerRb.ErrorMessage = "Vote is required";
                        rbAnswer.Visible = true;
                    }

                    // Both values are stored as strings and are compared or parsed as strings on
                    // later postbacks.
                    this.ViewState["multichoice"] = _activePoll.MultiChoice;
                    this.ViewState["pollID"] = _activePoll.PollID.ToString();
                    lnkVote.Visible = true;
                    lnkShowResult.Visible = true;
                    lblQuestion.Visible = true;
                    lnkBack.Visible = false;
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Headers are set by column index, so the grid must define at least four columns. The
        /// handler binds every poll from ViewAllPoll and hides the whole voting and results area.
        /// </summary>
        protected void lnkSeePreviousPoll_Click(object sender, EventArgs e)
        {
            PollVoteListAnswer pollAnswerVoteList = new PollVoteListAnswer("Polls",
                "Poll Answers");
            List<PollMaster> _pollList = pollAnswerVoteList.ViewAllPoll();
            grdPreviousPoll.Columns[0].HeaderText = "No";
            grdPreviousPoll.Columns[1].HeaderText = "Opinion Poll";
            grdPreviousPoll.Columns[2].HeaderText = "Expires On";
            grdPreviousPoll.Columns[3].HeaderText = "View Result";
            grdPreviousPoll.DataSource = _pollList;

            grdPreviousPoll.DataBind();
            grdPreviousPoll.Visible = true;
            lnkBack.Visible = true;
            lblSeePreviousPoll.Visible = true;
            lnkSeePreviousPoll.Visible = false;
            lblQuestion.Visible = false;
            phResponse.Visible = false;
            cbAnswer.Visible = false;
            rbAnswer.Visible = false;
            lnkShowResult.Visible = false;
            lnkVote.Visible = false;
            postresponse.Visible = false;
            lblResultCount.Visible = false;

            vote.Attributes.Add("class", "invisibleDiv");
            previousPoll.Attributes.Remove("class");
            previousPoll.Attributes.Add("class", "visibleDiv");
        }

        /// <summary>
        /// Sets the row link text only on data rows, so header and footer rows are skipped; rows
        /// without an "lnkShowChart" LinkButton are left alone.
        /// </summary>
        protected void grdPreviousPoll_DataBound(object sender, GridViewRowEventArgs e)
        {
            LinkButton _lnk = null;

            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                _lnk = e.Row.FindControl("lnkShowChart") as LinkButton;
                if (_lnk != null)
                {
                    _lnk.Text = "View Result";
                }

            }
        }
    }
}
