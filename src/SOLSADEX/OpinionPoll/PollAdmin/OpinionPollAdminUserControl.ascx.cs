/*
 * Runs an administration screen for opinion polls. It shows a grid of polls with add, edit, delete
 * and publish actions, a panel for one poll's options, and a panel listing that poll's votes,
 * where votes can be deleted. Each handler calls a list-access object (QueryList, QueryAnswer or
 * PollVoteList), puts the returned text into a status label and rebinds the grid it touched. Three
 * hidden fields carry state between postbacks: idPoll chooses add or update for the poll form,
 * idPollAnswer names the poll whose options are open, and pollIDanswer names the poll whose votes
 * are open. Captions, menu items and the poll grid are set up only on the first request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;

using System.Data;
using System.Linq.Expressions;
using System.Web.Security;
using System.Web.UI;
using System.Web.UI.HtmlControls;
using System.Web.UI.WebControls;
using System.Web.UI.WebControls.WebParts;
using Microsoft.SharePoint.WebControls;

namespace SOLSADEX.OpinionPoll.PollAdmin
{
    public class OpinionPollAdminUserControl : UserControl
    {
        /// <summary>
        /// Kept in the page's view state, so each administrator's page holds the options of its own
        /// poll. PopulatePollAnswer sets it after each load, and EditAnswer and CancelEdit rebind
        /// the grid from it without querying the list again.
        /// </summary>
        private List<PollAnswer> answerView
        {
            // The "as" cast yields null when the key has never been stored. That happens on a page
            // that has not yet opened an option list, so callers bind whatever is here, null
            // included.
            get { return ViewState["answerView"] as List<PollAnswer>; }
            set { ViewState["answerView"] = value; }
        }

        protected System.Web.UI.WebControls.Label lblViewHeader;
        protected System.Web.UI.WebControls.Label lblMessage;
        protected System.Web.UI.WebControls.LinkButton cmdAddPoll;
        protected System.Web.UI.HtmlControls.HtmlGenericControl fields;
        protected System.Web.UI.WebControls.Menu mnuAddEdit;
        protected System.Web.UI.WebControls.HiddenField idPoll;
        protected System.Web.UI.WebControls.ValidationSummary vsAddEdit;
        protected System.Web.UI.WebControls.Label lblPollTitle;
        protected System.Web.UI.WebControls.TextBox txtPollTitle;
        protected System.Web.UI.WebControls.RequiredFieldValidator rfvTitle;
        protected System.Web.UI.WebControls.Label lblExpireOn;
        protected Microsoft.SharePoint.WebControls.DateTimeControl dtExpire;
        protected System.Web.UI.WebControls.RequiredFieldValidator cmpValDate;
        protected System.Web.UI.WebControls.Label lblPublished;
        protected System.Web.UI.WebControls.CheckBox chkActive;
        protected System.Web.UI.WebControls.Label lblMultipleSelection;
        protected System.Web.UI.WebControls.CheckBox chkMultiSelect;
        protected System.Web.UI.WebControls.GridView grdPoll;
        protected System.Web.UI.HtmlControls.HtmlGenericControl addeditanswer;
        protected System.Web.UI.WebControls.Label lblAddEditAnswer;
        protected System.Web.UI.WebControls.Label lblMessageAnswer;
        protected System.Web.UI.WebControls.HiddenField idPollAnswer;
        protected System.Web.UI.WebControls.LinkButton lnkCloseAnswer;
        protected System.Web.UI.WebControls.LinkButton lnkAddAnswer;
        protected System.Web.UI.WebControls.GridView grdAnswer;
        protected System.Web.UI.HtmlControls.HtmlGenericControl viewvote;
        protected System.Web.UI.WebControls.Label lblViewVote;
        protected System.Web.UI.WebControls.Label lblMessageVote;
        protected System.Web.UI.WebControls.HiddenField pollIDanswer;
        protected System.Web.UI.WebControls.LinkButton lnkCloseVote;
        protected System.Web.UI.WebControls.GridView grdVote;

        protected void Page_Load(object sender, EventArgs e)
        {
            // This runs only on the first request. On later postbacks the captions, menu items and
            // grid contents come back from view state rather than being rebuilt here.
            if (!IsPostBack)
            {
                SetControlCaption();
                SetMenuForm();

                // The grid is loaded before idPoll is set. Nothing in GetAllPoll reads idPoll, so
                // this order does not matter.
                GetAllPoll();

                //Setup default value
                idPoll.Value = "0";

            }
        }

        #region Administrator : Poll
        /// <summary>
        /// Column indexes 1 to 5 are captioned, so the grid markup must define at least six
        /// columns, and column 0 keeps its own header. Three panels start hidden: the poll form,
        /// the option list and the vote list. Handlers later make them visible one at a time.
        /// </summary>
        private void SetControlCaption()
        {
            lblViewHeader.Text = "Add / Edit Poll";
            lblPollTitle.Text = "Poll";
            lblExpireOn.Text = "Expire on";
            lblPublished.Text = "Active";
            lblMultipleSelection.Text = "Allow Multiple Selection";
            rfvTitle.ErrorMessage = "Poll question is required";
            cmpValDate.ErrorMessage = "Expire date is required";

            //Grid View column header
            grdPoll.Columns[1].HeaderText = "Poll Question";
            grdPoll.Columns[2].HeaderText = "Expire On";
            grdPoll.Columns[3].HeaderText = "Created On";
            grdPoll.Columns[4].HeaderText = "Is Active";
            grdPoll.Columns[5].HeaderText = "Action";

            cmdAddPoll.Text = "Add Poll";

            lnkCloseAnswer.Text = "Close Option List";
            lnkAddAnswer.Text = "Add Option";
            lblAddEditAnswer.Text = "Add / Edit Option";

            //Hide div
            fields.Visible = false;
            addeditanswer.Visible = false;

            lnkCloseVote.Text = "Close Vote List";
            lblViewVote.Text = "View / Delete Vote";
            viewvote.Visible = false;
        }

        /// <summary>
        /// The two items carry the values "save" and "cancel". mnuAddEdit_MenuItemClick compares
        /// the selected value with "save", ignoring case, and treats any other value as cancel. The
        /// item text is raw HTML, so the icon renders next to the caption.
        /// </summary>
        private void SetMenuForm()
        {
            System.Web.UI.WebControls.MenuItem mn1 = new System.Web.UI.WebControls.MenuItem("<img src='/_layouts/images/OpinionPoll/save.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;Save", "save");
            mnuAddEdit.Items.Add(mn1);

            System.Web.UI.WebControls.MenuItem mn2 = new System.Web.UI.WebControls.MenuItem("<img src='/_layouts/images/OpinionPoll/cancel.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;Cancel", "cancel");
            mnuAddEdit.Items.Add(mn2);
        }
        #endregion

        #region Administrator : Poll > Method
        /// <summary>
        /// Generic - Show No Record Found in GridView
        /// </summary>
        public static void ShowNoResultFound<T>(List<T> source, GridView gv) where T : new()
        {
            // A null list is ignored silently, and the grid keeps whatever it was last bound to.
            if (source == null)
            {
                return;
            }

                // The list gets one blank item because binding an empty list would give the grid
                // no data row to rewrite. For example, PopulatePollAnswer passes an empty list,
                // which becomes a one-item list here, so Rows[0] exists. The blank T comes from
                // the new() constraint.
                source.Add(new T());
                gv.DataSource = source;
                gv.DataBind();

                // Columns.Count counts the declared columns, so the message cell spans the full
                // width. For a grid with four columns, the single cell gets ColumnSpan 4.
                int columnsCount = gv.Columns.Count;
                gv.Rows[0].Cells.Clear();// clear all the cells in the row

                gv.Rows[0].Cells.Add(new TableCell()); //add a new blank cell
                gv.Rows[0].Cells[0].ColumnSpan = columnsCount; //set the column span to the new added cell

                //set No Results found to the new added cell
                gv.Rows[0].Cells[0].Text = "No record found";
        }
        #endregion

        #region Administrator : Poll > Get poll
        /// <summary>
        /// Method to get all poll
        /// </summary>
        private void GetAllPoll()
        {

            // Only the returned objects are changed below, for display. The stored polls keep
            // their "Yes" or "No" value.
            QueryList ql = new QueryList("Polls");
            List<PollMaster> pollResult = ql.ViewAllPoll();

            foreach (PollMaster m in pollResult)
            {
                // Only the exact string "Yes" shows the active icon. Any other value, such as "No"
                // or "yes", leaves the column blank.
                if (m.IsActive.Equals("Yes"))
                { m.IsActive = "<img src='/_layouts/images/OpinionPoll/publish.png' width='17' height='17' alt='Active' title='Active' style='vertical-align: text-bottom; border-width: 0;' />"; }
                else
                { m.IsActive = string.Empty; }
            }

            grdPoll.DataSource = pollResult;
            grdPoll.DataBind();
        }

        /// <summary>
        /// This runs once for each row as the poll grid binds. It gives each action button its
        /// icon, tooltip and alternate text, and it chooses which result button to show. A button
        /// missing from the row template is skipped.
        /// </summary>
        protected void grdPoll_DataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.DataRow)
            {
                ImageButton lnkReviewVote = e.Row.FindControl("lnkReviewVote") as ImageButton;
                if (lnkReviewVote != null)
                {
                    lnkReviewVote.ImageUrl = "/_layouts/images/OpinionPoll/reviewvote.png";
                    lnkReviewVote.AlternateText = "Review Vote";
                    lnkReviewVote.Attributes.Add("title", "Review Vote");
                }

                ImageButton lnkManageAnswers = e.Row.FindControl("lnkManageAnswers") as ImageButton;
                if (lnkManageAnswers != null)
                {
                    lnkManageAnswers.ImageUrl = "/_layouts/images/OpinionPoll/manageanswer.png";
                    lnkManageAnswers.AlternateText = "Manage Option";
                    lnkManageAnswers.Attributes.Add("title", "Manage Option");
                }

                ImageButton lnkEdit = e.Row.FindControl("lnkEdit") as ImageButton;
                if (lnkEdit != null)
                {
                    lnkEdit.ImageUrl = "/_layouts/images/OpinionPoll/edit.png";
                    lnkEdit.AlternateText = "Edit Poll";
                    lnkEdit.Attributes.Add("title", "Edit Poll");
                }

                ImageButton lnkRemove = e.Row.FindControl("lnkRemove") as ImageButton;
                if (lnkRemove != null)
                {
                    lnkRemove.ImageUrl = "/_layouts/images/OpinionPoll/delete.png";
                    lnkRemove.AlternateText = "Delete Poll";
                    lnkRemove.Attributes.Add("title", "Delete Poll");
                }

                System.Web.UI.WebControls.Label lblPublish = (e.Row.FindControl("publish") as System.Web.UI.WebControls.Label);
                // Convert.ToBoolean accepts "True" or "False" in any letter case. Other text
                // throws a FormatException and stops the bind. A false value shows the publish
                // button, and a true value shows the unpublish button, so only one of the pair is
                // made visible for each row.
                bool value = Convert.ToBoolean(lblPublish.Text);
                if (value == false)
                {
                    ImageButton linkPublishResult = e.Row.FindControl("lnkPublishResult") as ImageButton;
                    if (linkPublishResult != null)
                    {
                        linkPublishResult.ImageUrl = "/_layouts/images/OpinionPoll/chart-bar-icon.png";
                        linkPublishResult.AlternateText = "Publish Result";
                        linkPublishResult.Attributes.Add("title", "Publish Result");
                        linkPublishResult.Visible = true;
                    }
                }
                else
                {
                    ImageButton linkUnpublishResult = e.Row.FindControl("lnkUnpublishResult") as ImageButton;
                    if (linkUnpublishResult != null)
                    {
                        linkUnpublishResult.ImageUrl = "/_layouts/images/OpinionPoll/chart-bar-delete-icon.png";
                        linkUnpublishResult.AlternateText = "Unpublish Result";
                        linkUnpublishResult.Attributes.Add("title", "Unpublish Result");
                        linkUnpublishResult.Visible = true;
                    }
                }
            }

            // The captions are written again as the header row binds, matching the ones set in
            // SetControlCaption.
            if (e.Row.RowType == DataControlRowType.Header)
            {
                grdPoll.Columns[1].HeaderText = "Poll Question";
                grdPoll.Columns[2].HeaderText = "Expire On";
                grdPoll.Columns[3].HeaderText = "Created On";
                grdPoll.Columns[4].HeaderText = "Is Active";
                grdPoll.Columns[5].HeaderText = "Action";
            }
        }
        #endregion

        #region Administrator : Poll > Publish Result
        protected void PublishResult(object sender, EventArgs e)
        {
            // The command argument holds the poll's ID as text. int.Parse throws a FormatException
            // if that text is not an integer.
            ImageButton lnkPublish = (ImageButton)sender;

            QueryList ql = new QueryList("Polls");
            string output = ql.PublishPoll(int.Parse(lnkPublish.CommandArgument));

            lblMessage.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;

            // The poll grid is reloaded so its publish or unpublish button matches the new state.
            GetAllPoll();
        }
        #endregion

        #region Administrator : Poll > Add / Edit poll
        protected void cmdAddPoll_Click(object sender, EventArgs e)
        {
            fields.Visible = true;
            cmdAddPoll.Visible = false;
            //readOnly - Text field is read-only browser-side (user cannot edit value)
            ((System.Web.UI.WebControls.TextBox)dtExpire.Controls[0]).Attributes.Add("readonly", "readOnly");
            dtExpire.IsRequiredField = true;
            dtExpire.MinDate = DateTime.Today;

            // The "viewdiv" class is removed again when the menu handler finishes, whether the
            // user saved or cancelled.
            fields.Attributes.Add("class", "viewdiv");
        }

        protected void EditPoll(object sender, EventArgs e)
        {
            ImageButton lnkEdit = (ImageButton)sender;

            QueryList ql = new QueryList("Polls");

            try
            {
                // If loading or parsing fails, the exception text goes into lblMessage. The form
                // is then left hidden, and idPoll keeps its earlier value.
                PollMaster m = ql.ViewPollByID(int.Parse(lnkEdit.CommandArgument));

                // Storing the poll's ID here makes the next save call UpdatePoll instead of
                // AddPoll.
                idPoll.Value = lnkEdit.CommandArgument;
                fields.Visible = true;
                txtPollTitle.Text = m.PollTitle;
                // The form's settings are kept as "Yes" or "No" strings, and each checkbox is
                // ticked only for an exact "Yes".
                dtExpire.SelectedDate = m.ExpireOn;

                if (m.IsActive == "Yes")
                    { chkActive.Checked = true; }
                else
                    { chkActive.Checked = false; }

                if (m.MultiChoice == "Yes")
                    { chkMultiSelect.Checked = true; }
                else
                    { chkMultiSelect.Checked = false; }

                ((System.Web.UI.WebControls.TextBox)dtExpire.Controls[0]).Attributes.Add("readonly", "readOnly");
                dtExpire.IsRequiredField = true;
                dtExpire.MinDate = DateTime.Today;
                cmdAddPoll.Visible = false;
            }
            catch (Exception ex)
            {
                lblMessage.Text = ex.Message;
            }
        }

        protected void DeletePoll(object sender, EventArgs e)
        {
            ImageButton lnkDelete = (ImageButton)sender;

            QueryList ql = new QueryList("Polls");
            string output = ql.DeletePoll(int.Parse(lnkDelete.CommandArgument));
            lblMessage.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;

            GetAllPoll();
        }

        protected void mnuAddEdit_MenuItemClick(object sender, EventArgs e)
        {
            if (string.Compare(mnuAddEdit.SelectedValue, "save", true) == 0)        //save
            {
                // Only validators in the "addedit" group run. The check for an empty date also
                // guards the expiry date, which is needed because dtExpire's own required flag is
                // turned on and off per request.
                Page.Validate("addedit");

                if (Page.IsValid && !dtExpire.IsDateEmpty)
                {
                    PollMaster mn_addedit = new PollMaster();
                    // idPoll holds "0" for a new poll or the edited poll's ID. Convert.ToInt32
                    // turns it into PollID, which is 0 when adding.
                    mn_addedit.PollID = Convert.ToInt32(idPoll.Value);
                    mn_addedit.PollTitle = txtPollTitle.Text.Trim();
                    mn_addedit.ExpireOn = dtExpire.SelectedDate;
                    // The display order and anonymous voting are fixed for every poll saved here.
                    // Only the title, expiry, active flag and multiple choice come from the form.
                    mn_addedit.SortOrder = "As Written";

                    if (chkActive.Checked)
                        { mn_addedit.IsActive = "Yes"; }
                    else
                        { mn_addedit.IsActive = "No"; }

                    mn_addedit.AnonymousVote = "Yes";

                    if (chkMultiSelect.Checked)
                        { mn_addedit.MultiChoice = "Yes"; }
                    else
                        { mn_addedit.MultiChoice = "No"; }

                    string output = string.Empty;
                    // The "0" set on first load, after each save and on cancel marks an add.
                    // EditPoll writes a real ID here, which turns the save into an update.
                    if (idPoll.Value == "0")
                    {
                        QueryList ql = new QueryList("Polls");
                        output = ql.AddPoll(mn_addedit);
                    }
                    else
                    {
                        QueryList ql = new QueryList("Polls");
                        output = ql.UpdatePoll(mn_addedit);
                    }
                    lblMessage.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;
                    GetAllPoll();

                    fields.Visible = false;
                    cmdAddPoll.Visible = true;
                    // The form is reset so that the next "Add Poll" click starts a new poll rather
                    // than updating this one.
                    idPoll.Value = "0";
                }
                else
                {
                    // MinDate is set again so the date picker keeps its lower bound when the form
                    // is shown again after failed validation. idPoll keeps its value, so the next
                    // save still updates the poll being edited.
                    dtExpire.MinDate = DateTime.Today;
                }
            }
            else                //cancel
            {
                txtPollTitle.Text = string.Empty;
                dtExpire.ClearSelection();
                chkActive.Checked = false;
                chkMultiSelect.Checked = false;

                fields.Visible = false;
                cmdAddPoll.Visible = true;
                idPoll.Value = "0";
            }
            // Both paths end here. The required flag and the CSS class are cleared until
            // cmdAddPoll_Click or EditPoll sets them again.
            dtExpire.IsRequiredField = false;
            fields.Attributes.Remove("class");
        }
        #endregion

        #region Administrator : Poll > Poll Answer
        protected void grdAnswer_DataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                grdAnswer.Columns[1].HeaderText = "Option";
                grdAnswer.Columns[2].HeaderText = "Display Order";
                grdAnswer.Columns[3].HeaderText = "Action";
            }
        }

        protected void EditAnswer(object sender, GridViewEditEventArgs e)
        {
            // EditIndex switches the chosen row to its edit template. The rebind that follows
            // makes the switch show on the page.
            grdAnswer.EditIndex = e.NewEditIndex;

            // The grid binds whatever the last PopulatePollAnswer call cached.
            grdAnswer.DataSource = answerView;
            grdAnswer.DataBind();
            
        }

        protected void CancelEdit(object sender, GridViewCancelEditEventArgs e)
        {
            grdAnswer.EditIndex = -1;

            grdAnswer.DataSource = answerView;
            grdAnswer.DataBind();
        }

        /// <summary>
        /// This saves the row being edited. The IDs come from labels in that row, and the text and
        /// order come from its text boxes.
        /// </summary>
        protected void UpdateData(object sender, GridViewUpdateEventArgs e)
        {

            // Only validators in the "AddUpdate" group run. Convert.ToInt32 on the order text
            // throws a FormatException for non-numeric input and an OverflowException for values
            // outside the int range.
            Page.Validate("AddUpdate");

            if (Page.IsValid)
            {
                System.Web.UI.WebControls.Label lblPollID = (System.Web.UI.WebControls.Label)grdAnswer.Rows[e.RowIndex].FindControl("lblPollID");
                System.Web.UI.WebControls.Label lblAnswerID = (System.Web.UI.WebControls.Label)grdAnswer.Rows[e.RowIndex].FindControl("lblAnswerID");
                System.Web.UI.WebControls.TextBox txtAnswerTitle = (System.Web.UI.WebControls.TextBox)grdAnswer.Rows[e.RowIndex].FindControl("txtAnswerTitle");
                System.Web.UI.WebControls.TextBox txtSortOrder = (System.Web.UI.WebControls.TextBox)grdAnswer.Rows[e.RowIndex].FindControl("txtSortOrder");

                //get the value from the control and store it in the variable inside the method.

                int PollIDToUpdate = Convert.ToInt32(lblPollID.Text);
                int AnswerIDToUpdate = Convert.ToInt32(lblAnswerID.Text);
                string titleToUpdate = txtAnswerTitle.Text.Trim();
                int orderToUpdate = Convert.ToInt32(txtSortOrder.Text.Trim());

                PollAnswer ans = new PollAnswer();
                ans.PollID = PollIDToUpdate;
                ans.ID = AnswerIDToUpdate;
                ans.Answer = titleToUpdate;
                ans.SortOrder = orderToUpdate;

                string output = string.Empty;

                // A row ID of 0 is sent to AddAnswer, and any other ID is sent to UpdateAnswer.
                if (ans.ID.Equals(0))        //if store id is 0, add new
                {
                    QueryAnswer ql = new QueryAnswer("Poll Answers");
                    output = ql.AddAnswer(ans);
                }
                else     //else update existing
                {
                    QueryAnswer ql = new QueryAnswer("Poll Answers");
                    output = ql.UpdateAnswer(ans);
                }
                lblMessageAnswer.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;


                // Edit mode is left before reloading. The reload uses idPollAnswer, the poll
                // opened by ManageAnswer, and not the row's own poll ID.
                grdAnswer.EditIndex = -1;
                PopulatePollAnswer(Convert.ToInt32(idPollAnswer.Value));
            }
        }

        protected void DeleteData(object sender, EventArgs e)
        {
            // The link's command argument is parsed as the option's ID. The list is then reloaded
            // for the poll held in idPollAnswer.
            LinkButton lnkDelete = (LinkButton)sender;

            QueryAnswer ql = new QueryAnswer("Poll Answers");
            string output = ql.DeleteAnswer(int.Parse(lnkDelete.CommandArgument));
            lblMessageAnswer.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;

            PopulatePollAnswer(Convert.ToInt32(idPollAnswer.Value));
        }

        /// <summary>
        /// This adds an option from the footer row, which lnkAddAnswer_Click shows. The poll comes
        /// from idPollAnswer.
        /// </summary>
        protected void AddData(object sender, EventArgs e)
        {
            Page.Validate("AddUpdate");

            if (Page.IsValid)
            {
                System.Web.UI.WebControls.TextBox txtAnswerTitle = (System.Web.UI.WebControls.TextBox)grdAnswer.FooterRow.FindControl("txtAnswerTitle");
                System.Web.UI.WebControls.TextBox txtSortOrder = (System.Web.UI.WebControls.TextBox)grdAnswer.FooterRow.FindControl("txtSortOrder");

                int PollID = Convert.ToInt32(idPollAnswer.Value);
                string title = txtAnswerTitle.Text.Trim();
                int order = Convert.ToInt32(txtSortOrder.Text.Trim());

                // ID is never assigned here, so the branch below depends on the value a new
                // PollAnswer starts with.
                PollAnswer ans = new PollAnswer();
                ans.PollID = PollID;
                ans.Answer = title;
                ans.SortOrder = order;

                string output = string.Empty;

                if (ans.ID.Equals(0))        //if store id is 0, add new
                {
                    QueryAnswer ql = new QueryAnswer("Poll Answers");
                    output = ql.AddAnswer(ans);
                }
                else     //else update existing
                {
                    QueryAnswer ql = new QueryAnswer("Poll Answers");
                    output = ql.UpdateAnswer(ans);
                }
                lblMessageAnswer.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;

                grdAnswer.EditIndex = -1;

                PopulatePollAnswer(Convert.ToInt32(idPollAnswer.Value));
            }
        }

        protected void lnkAddAnswer_Click(object sender, EventArgs e)
        {
            // The footer holds the input boxes for a new option. The grid is bound again first, so
            // the placeholders are set on the footer controls that it renders.
            grdAnswer.ShowFooter = true;
            PopulatePollAnswer(Convert.ToInt32(idPollAnswer.Value));

            System.Web.UI.WebControls.TextBox txtAnswerTitle = (System.Web.UI.WebControls.TextBox)grdAnswer.FooterRow.FindControl("txtAnswerTitle");
            System.Web.UI.WebControls.TextBox txtSortOrder = (System.Web.UI.WebControls.TextBox)grdAnswer.FooterRow.FindControl("txtSortOrder");

            txtAnswerTitle.Attributes.Add("placeholder", "Enter option here");
            txtSortOrder.Attributes.Add("placeholder", "e.g. 1");
        }

        protected void lnkCloseAnswer_Click(object sender, EventArgs e)
        {
            addeditanswer.Visible = false;
            // Resetting to "0" clears the selected poll, so the option handlers that read this
            // field would then load options for poll ID 0.
            idPollAnswer.Value = "0";
        }

        protected void CancelAdd(object sender, EventArgs e)
        {
            // Hiding the footer and rebinding removes the new-option inputs along with anything
            // typed into them.
            grdAnswer.ShowFooter = false;
            PopulatePollAnswer(Convert.ToInt32(idPollAnswer.Value));
        }

        /// <summary>
        /// This loads one poll's options, binds them and caches them in answerView for EditAnswer
        /// and CancelEdit.
        /// </summary>
        private void PopulatePollAnswer(int pollIDSearch)
        {
            QueryAnswer ql = new QueryAnswer("Poll Answers");
            List<PollAnswer> answerResult = ql.ViewPollAnswerByID(pollIDSearch);

            grdAnswer.Columns[1].HeaderText = "Option";
            grdAnswer.Columns[2].HeaderText = "Display Order";
            grdAnswer.Columns[3].HeaderText = "Action";
            grdAnswer.DataSource = answerResult;
            grdAnswer.DataBind();

            // The cache holds the list as loaded. When the list is empty it stays empty, because
            // ShowNoResultFound adds its blank item to a separate list.
            answerView = answerResult;

            // With no options, the grid is rebound to a one-row placeholder that reads "No record
            // found".
            if (answerResult.Count == 0)
            {
                ShowNoResultFound<PollAnswer>(new List<PollAnswer>(), grdAnswer);
            }
        }

        protected void ManageAnswer(object sender, EventArgs e)
        {
            ImageButton lnkManageAnswer = sender as ImageButton;

            // Convert.ToInt32 parses the poll ID from the button's command argument. The ID is
            // stored in idPollAnswer only after loading, and every later option handler reloads
            // from that stored ID.
            int ID = Convert.ToInt32(lnkManageAnswer.CommandArgument);

            grdAnswer.Columns[1].HeaderText = "Option";
            grdAnswer.Columns[2].HeaderText = "Display Order";
            grdAnswer.Columns[3].HeaderText = "Action";

            PopulatePollAnswer(ID);

            // The status text left from a previously opened poll is cleared.
            lblMessageAnswer.Text = string.Empty;
            addeditanswer.Visible = true;
            idPollAnswer.Value = ID.ToString();
        }
        #endregion

        #region Administrator : Poll > Poll Vote
        protected void ReviewVote(object sender, EventArgs e)
        {
            ImageButton lnkReviewVote = sender as ImageButton;

            int ID = Convert.ToInt32(lnkReviewVote.CommandArgument);

            lblMessageVote.Text = string.Empty;

            // The votes are loaded before the panel is shown. pollIDanswer then records the poll,
            // so DeleteVote can reload the same list.
            GetAllVote(ID);
            viewvote.Visible = true;
            pollIDanswer.Value = ID.ToString();
            lnkCloseVote.Visible = true;
        }

        protected void grdVote_DataBound(object sender, GridViewRowEventArgs e)
        {
            if (e.Row.RowType == DataControlRowType.Header)
            {
                grdVote.Columns[1].HeaderText = "Voted On";
                grdVote.Columns[2].HeaderText = "IP Address";
                grdVote.Columns[3].HeaderText = "Option Picked";
                grdVote.Columns[4].HeaderText = "Action";
            }
        }

        /// <summary>
        /// Method to get all vote
        /// </summary>
        private void GetAllVote(int pollID)
        {
            // GetResult supplies the rows for one poll's votes. The captions are set before
            // binding, as PopulatePollAnswer does for options.
            PollVoteList ql = new PollVoteList();
            List<PollVote> voteResult = ql.GetResult(pollID);

            grdVote.Columns[1].HeaderText = "Voted On";
            grdVote.Columns[2].HeaderText = "IP Address";
            grdVote.Columns[3].HeaderText = "Option Picked";
            grdVote.Columns[4].HeaderText = "Action";
            grdVote.DataSource = voteResult;
            grdVote.DataBind();
        }

        protected void lnkCloseVote_Click(object sender, EventArgs e)
        {
            viewvote.Visible = false;
            // The close link is hidden together with the panel. ReviewVote shows both again.
            lnkCloseVote.Visible = false;
        }

        protected void DeleteVote(object sender, EventArgs e)
        {
            LinkButton lnkDelete = (LinkButton)sender;

            PollVoteList ql = new PollVoteList();

            // pollIDanswer holds the poll set by ReviewVote. It is passed to DeleteVote along with
            // the row's command argument, and it is used again to reload the vote list.
            int ID = Convert.ToInt32(pollIDanswer.Value);
            string output = ql.DeleteVote(int.Parse(lnkDelete.CommandArgument), ID);
            lblMessageVote.Text = "<img src='/_layouts/images/OpinionPoll/status-icon.png' width='17' height='17' style='vertical-align: text-bottom; border-width: 0;' />&nbsp;" + output;

            GetAllVote(ID);
        }
        #endregion
    }
}
