/*
 * Manages poll records kept in a SharePoint list whose name is given to QueryList, on the site
 * named by the "listpoll" app setting. When a poll is marked active, AddPoll and UpdatePoll first
 * call UnpublishPoll to set every active poll to "No", so the written poll ends up as the only
 * active one. DeletePoll also removes the poll's answers and its "Poll Votes-<id>" list. The View
 * methods map list items into PollMaster objects, and ViewAllPoll sorts them newest first with
 * DateComparer. Each method opens its own site and web and turns failures into an error string,
 * false, or an empty or partial result.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Web;
using Microsoft.SharePoint;
using System.Web.Configuration;

using System.Collections;

namespace SOLSADEX.OpinionPoll
{
    #region IComparer
    /// <summary>
    /// Orders polls by ExpireOn, latest first. When x expires before y, DateTime.Compare gives a
    /// negative number and the method returns 1, so x sorts after y.
    /// </summary>
    class DateComparerExpire : IComparer<PollMaster>
    {
        public int Compare(PollMaster x, PollMaster y)
        {
            DateTime firstDate;
            // Each date is turned into text and parsed back. A parse failure is not reported; it
            // leaves the out value at DateTime.MinValue, which puts such a poll last in this
            // descending order.
            DateTime.TryParse(x.ExpireOn.ToString(), out firstDate);

            DateTime secondDate;
            DateTime.TryParse(y.ExpireOn.ToString(), out secondDate);

            int retRes = DateTime.Compare(firstDate, secondDate);
            if (retRes < 0)
                return 1;
            else if (retRes == 0)
                return 0;
            else
                return -1;
        }
    }

    /// <summary>
    /// Uses the same inverted ordering on CreatedDate, so a list sorted with it runs from newest to
    /// oldest; ViewAllPoll relies on this. Equal dates return 0, and List.Sort is not stable, so
    /// polls with equal dates may change places.
    /// </summary>
    class DateComparer : IComparer<PollMaster>
    {
        public int Compare(PollMaster x, PollMaster y)
        {
            DateTime firstDate;
            DateTime.TryParse(x.CreatedDate.ToString(), out firstDate);

            DateTime secondDate;
            DateTime.TryParse(y.CreatedDate.ToString(), out secondDate);

            int retRes = DateTime.Compare(firstDate, secondDate);
            if (retRes < 0)
                return 1;
            else if (retRes == 0)
                return 0;
            else
                return -1;
        }
    }
    #endregion
    /// <summary>
    /// A poll's settings together with its list of answers, as one object.
    /// </summary>
    public class PollMasterAnswer
    {
        public int PollID { get; set; }

        public string PollTitle { get; set; }

        public DateTime ExpireOn { get; set; }

        public string IsActive { get; set; }

        public string AnonymousVote { get; set; }

        public string MultiChoice { get; set; }

        public List<PollAnswer> PollAnswerList { set; get; }
    }

    /// <summary>
    /// Pairs an item label with its vote count.
    /// </summary>
    public class ResultVote
    {
        public string Item { get; set; }
        public int TotalCount { get; set; }
    }
    /// <summary>
    /// Methods to perform list opeation on Microsoft List
    /// </summary>
    public class QueryList
    {
        /// <summary>
        /// Must be present in configuration. An absent key makes ToString throw while the object is
        /// built.
        /// </summary>
        String listLocation = WebConfigurationManager.AppSettings["listpoll"].ToString();
        
        string spsite;

        public string SPPollSite
        {
            set;
            get;
        }

        public string SPPollList
        {
            set;
            get;
        }

        /// <summary>
        /// Takes the name of the poll list that every method here reads or writes.
        /// </summary>
        public QueryList(string splist)
        {
            spsite = SPPollSite;
            SPPollList = splist;
        }
        #region List Methods
        
        /// <summary>
        /// Returns a status string instead of throwing. Any failure, including the unpublish step,
        /// yields "Error: " with the message, and a failure before Update adds no poll.
        /// </summary>
        public string AddPoll(PollMaster itemAdd)
        {
            string status;
            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        bool enableUnsafe = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;
                        // Other polls are deactivated before the new item is created, so
                        // UnpublishPoll cannot switch the new poll off. The comparison ignores
                        // case, so "yes" also counts.
                        if (string.Compare(itemAdd.IsActive, "Yes", true) == 0)
                        {
                            // A false from UnpublishPoll stops the add, and this exception's
                            // message becomes the returned error text.
                            if (!UnpublishPoll()) throw new Exception("Existing polls cannot be unpublished");
                        }
                        SPList oList = web.Lists[SPPollList];

                        // Items.Add creates the item in memory; nothing is stored until Update
                        // runs.
                        SPListItem oListItem = oList.Items.Add();

                        oListItem["Title"] = itemAdd.PollTitle;
                        oListItem["ExpiresOn"] = itemAdd.ExpireOn;
                        oListItem["SortOrder"] = itemAdd.SortOrder;
                        oListItem["Active"] = itemAdd.IsActive;
                        oListItem["AnonsCanVote"] = itemAdd.AnonymousVote;
                        oListItem["MultipleChoice"] = itemAdd.MultiChoice;
                        oListItem.Update();

                        web.AllowUnsafeUpdates = enableUnsafe;
                        status = "Poll added successfully";
                    }
                }
            }
            catch (Exception ex)
            {
                status= string.Format("{0}: {1}", "Error", ex.Message);
            }
            
            return status;
        }

        /// <summary>
        /// Overwrites every editable field of the poll whose ID is itemEdit.PollID and returns a
        /// status string the same way AddPoll does.
        /// </summary>
        public string UpdatePoll(PollMaster itemEdit)
        {

            string status;
            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        bool enableUnsafe = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        // If this poll is itself active, UnpublishPoll sets it to "No" too. The
                        // item is fetched afterwards and its Active field is written again from
                        // itemEdit, so the edited value is what remains.
                        if (string.Compare(itemEdit.IsActive, "Yes", true) == 0)
                        {
                            if (!UnpublishPoll()) throw new Exception("Existing polls cannot be unpublished");
                        }
                        SPQuery oQuery = new SPQuery();
                        string newID = itemEdit.PollID.ToString();
                        oQuery.Query = "<Where><Eq><FieldRef Name='ID' /><Value Type='Counter'>" + newID + "</Value></Eq></Where>";

                        SPList oList = web.Lists[SPPollList];
                        // GetItemById throws for an unknown ID, and that becomes the "Error: ..."
                        // text.
                        SPListItem oListItem = oList.GetItemById(int.Parse(newID));

                        oListItem["Title"] = itemEdit.PollTitle;
                        oListItem["ExpiresOn"] = itemEdit.ExpireOn;
                        oListItem["SortOrder"] = itemEdit.SortOrder;
                        oListItem["Active"] = itemEdit.IsActive;
                        oListItem["AnonsCanVote"] = itemEdit.AnonymousVote;
                        oListItem["MultipleChoice"] = itemEdit.MultiChoice;
                        oListItem.Update();

                        web.AllowUnsafeUpdates = enableUnsafe;

                        status = "Poll updated successfully";
                    }
                }
            }
            catch (Exception ex)
            {
                status = string.Format("{0}: {1}", "Error", ex.Message);
            }

            return status;
        }

        /// <summary>
        /// Toggles whether the poll's result is shown rather than setting a given state, so two
        /// calls return the poll to where it started.
        /// </summary>
        public string PublishPoll(int pollID)
        {
            try
            {
               
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        bool enableUnsafe = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;
                        
                        SPList oList = web.Lists[SPPollList];
                        SPListItem oListItem = oList.GetItemById(pollID);
                       
                        // An empty PublishResult reads as false, so the result gets published.
                        bool published = Convert.ToBoolean(oListItem["PublishResult"]);

                        oListItem["PublishResult"] = !published;
                        oListItem.Update();

                        web.AllowUnsafeUpdates = enableUnsafe;
                        string response = String.Empty;
                       
                        // The message follows the new state. A stored false becomes true and
                        // reports "published"; a stored true becomes false and reports
                        // "unpublished".
                        if (!published)
                        {
                            response = "Poll result published successfully";
                        }
                        else
                        {
                            response = "Poll result unpublished successfully";
                        }
                        return response; 
                    }
                }
            }
            catch (Exception ex)
            {
                return string.Format("{0}: {1}", "Error", ex.Message);
            }
        }

        /// <summary>
        /// Sets Active to "No" on every poll whose Active is "Yes". Returns true when all updates
        /// went through and false on any exception; items updated before the exception stay
        /// changed.
        /// </summary>
        public bool UnpublishPoll()
        {
            try
            {

               
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        bool enableUnsafe = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        SPQuery oQuery = new SPQuery();
                        // The CAML filter narrows the items to active ones, and the loop checks
                        // the value again, ignoring case, before each update.
                        oQuery.Query = "<Where><Eq><FieldRef Name='Active' /><Value Type='Choice'>Yes</Value></Eq></Where>";
                        SPList oList = web.Lists[SPPollList];
                        SPListItemCollection oListItems = oList.GetItems(oQuery);

                        foreach (SPListItem oListItem in oListItems)
                        {
                            if (string.Compare(oListItem["Active"].ToString(), "Yes", true) == 0)
                            {
                                oListItem["Active"] = "No";
                                oListItem.Update();
                            }
                        }

                        web.AllowUnsafeUpdates = enableUnsafe;
                        return true;
                    }
                }
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Removes the poll item first, then its answers through QueryAnswer, then its vote list.
        /// If a later step throws, the poll is already gone while its answers or votes may remain,
        /// and the error text is returned.
        /// </summary>
        public string DeletePoll(int delID)
        {
            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        bool enableUnsafe = web.AllowUnsafeUpdates;
                        web.AllowUnsafeUpdates = true;

                        SPQuery oQuery = new SPQuery();
                        string newID = delID.ToString();
                        oQuery.Query = "<Where><Eq><FieldRef Name='ID' /><Value Type='Counter'>" + newID + "</Value></Eq></Where>";
                        SPList oList = web.Lists[SPPollList];
                        SPListItem oListItem = oList.GetItemById(int.Parse(newID));
                        
                       
                        oListItem.Delete();

                        //prepare to delete answer
                        QueryAnswer qList = new QueryAnswer("Poll Answers");
                        // Each returned answer is checked again on PollID before it is deleted, so
                        // only answers of this poll are removed.
                        List<PollAnswer> pollAnswer = qList.ViewPollAnswerByID(Convert.ToInt32(newID));

                        if (pollAnswer != null)
                        {
                            foreach (PollAnswer _pollans in pollAnswer)
                            {
                                if (_pollans.PollID.Equals(Convert.ToInt32(newID)))
                                {
                                    qList.DeleteAnswer(_pollans.ID);
                                }
                            }
                        }

                        //delete simultaneously the vote part
                        string _mlist = "Poll Votes-" + newID;
                        // TryGetList returns null instead of throwing when this poll has no vote
                        // list, so deleting such a poll still succeeds.
                        SPList listVote = web.Lists.TryGetList(_mlist);
                        if (listVote != null)
                        {
                            SPListCollection _list = web.Lists;
                            SPList _listUnwanted = _list[_mlist];
                            Guid listVoteGUID = _listUnwanted.ID;
                            // Deleting the whole list removes every vote of the poll in one step.
                            _list.Delete(listVoteGUID);

                        }
                        web.AllowUnsafeUpdates = enableUnsafe;

                        return "Poll deleted successfully";
                    }
                }
            }
            catch (Exception ex)
            {
                return string.Format("{0}: {1}", "Error", ex.Message);

            }

        }

        /// <summary>
        /// Returns a new PollMaster whose fields keep their defaults when no item matches or an
        /// exception occurs, so a poll that does not exist and a failed read look the same.
        /// </summary>
        public PollMaster ViewPollByID(int pollID)
        {
            PollMaster _pollMst = new PollMaster();
            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        SPQuery query = new SPQuery();
                        query.ViewFields = string.Concat(
                            "<FieldRef Name=\"Title\" />",
                            "<FieldRef Name=\"Active\" />",
                            "<FieldRef Name=\"AnonsCanVote\" />",
                            "<FieldRef Name=\"Category\" />",
                            "<FieldRef Name=\"ExpiresOn\" />",
                            "<FieldRef Name=\"ID\" />",
                            "<FieldRef Name=\"SortOrder\" />",
                            "<FieldRef Name=\"MultipleChoice\" />",
                            "<FieldRef Name=\"Author\" />",
                            "<FieldRef Name=\"Created\" />",
                            "<FieldRef Name=\"Editor\" />",
                            "<FieldRef Name=\"Modified\" />"
                            );

                        // Selects the item whose ID equals pollID and whose Title is set; for
                        // pollID 5, the Value element holds "5".
                        query.Query = "<Query><Where><And><IsNotNull><FieldRef Name=\"Title\" /></IsNotNull><Eq><FieldRef Name=\"ID\" /><Value Type='Counter'>"+pollID.ToString()+"</Value></Eq></And></Where></Query>";
                        SPList oList = web.Lists[SPPollList];
                        SPListItemCollection oListItems = oList.GetItems(query);

                        foreach (SPListItem _item in oListItems)
                        {
                            // The ID is compared again in code. On a match the item's values fill
                            // _pollMst; a null in any field read here throws and leaves the later
                            // fields unset. PublishResult is not read here, so it keeps its
                            // default.
                            if (pollID.Equals(Convert.ToInt32(_item["ID"])))
                            {
                                _pollMst.PollID = Convert.ToInt32(_item["ID"]);
                                _pollMst.PollTitle = _item["Title"].ToString();
                                _pollMst.ExpireOn = DateTime.Parse(_item["ExpiresOn"].ToString());
                                _pollMst.SortOrder = _item["SortOrder"].ToString();
                                _pollMst.IsActive = _item["Active"].ToString();
                                _pollMst.AnonymousVote = _item["AnonsCanVote"].ToString();
                                _pollMst.MultiChoice = _item["MultipleChoice"].ToString();
                            }

                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return _pollMst;
        }

        /// <summary>
        /// Returns polls whose Active is "Yes" and whose Title is set. AddPoll and UpdatePoll
        /// deactivate the others before activating a poll, so after those calls one poll matches.
        /// </summary>
        public List<PollMaster> ViewActivePoll()
        {
            List<PollMaster> pollMsts = new List<PollMaster>();
            
            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {
                        SPQuery query = new SPQuery();
                        query.ViewFields = string.Concat(
                            "<FieldRef Name=\"Title\" />",
                            "<FieldRef Name=\"Active\" />",
                            "<FieldRef Name=\"AnonsCanVote\" />",
                            "<FieldRef Name=\"Category\" />",
                            "<FieldRef Name=\"ExpiresOn\" />",
                            "<FieldRef Name=\"ID\" />",
                            "<FieldRef Name=\"SortOrder\" />",
                            "<FieldRef Name=\"MultipleChoice\" />",
                            "<FieldRef Name=\"Author\" />",
                            "<FieldRef Name=\"Created\" />",
                            "<FieldRef Name=\"Editor\" />",
                            "<FieldRef Name=\"Modified\" />",
                            "<FieldRef Name=\"PublishResult\" />"
                            );

                        // Items with an empty Title are left out.
                        query.Query = "<Where><And><IsNotNull><FieldRef Name=\"Title\" /></IsNotNull><Eq><FieldRef Name=\"Active\" /><Value Type='Choice'>Yes</Value></Eq></And></Where>";
                        SPList oList = web.Lists[SPPollList];
                        SPListItemCollection oListItems = oList.GetItems(query);
                       
                        PollMaster _pollMst;
                        foreach (SPListItem _item in oListItems)
                        {
                            _pollMst = new PollMaster();
                            _pollMst.PollID = Convert.ToInt32(_item["ID"]);
                            // Title, ExpiresOn, SortOrder, Active, AnonsCanVote and MultipleChoice
                            // must all have values: ToString on a null field throws and stops the
                            // loop in the same way as PublishResult below.
                            _pollMst.PollTitle = _item["Title"].ToString();
                            _pollMst.ExpireOn = DateTime.Parse(_item["ExpiresOn"].ToString());
                            _pollMst.SortOrder = _item["SortOrder"].ToString();
                            _pollMst.IsActive = _item["Active"].ToString();
                            _pollMst.AnonymousVote = _item["AnonsCanVote"].ToString();
                            _pollMst.MultiChoice = _item["MultipleChoice"].ToString();
                            // Convert.ToBoolean reads an empty value as false and accepts only
                            // "True" or "False" text. Any other value ends the loop through the
                            // catch below, and the polls read so far are returned.
                            _pollMst.PublishResult = Convert.ToBoolean(_item["PublishResult"]);

                            pollMsts.Add(_pollMst);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            return pollMsts;
        }

        /// <summary>
        /// Reads every poll that has a title, with its author and editor details, and returns them
        /// newest first by Created date.
        /// </summary>
        public List<PollMaster> ViewAllPoll()
        {
            List<PollMaster> pollMsts = new List<PollMaster>();
            try
            {
                using (SPSite site = new SPSite(listLocation))
                {
                    using (SPWeb web = site.OpenWeb())
                    {

                        SPQuery query = new SPQuery();
                        query.ViewFields = string.Concat(
                        "<FieldRef Name=\"Title\" />",
                        "<FieldRef Name=\"Active\" />",
                        "<FieldRef Name=\"AnonsCanVote\" />",
                        "<FieldRef Name=\"Category\" />",
                        "<FieldRef Name=\"ExpiresOn\" />",
                        "<FieldRef Name=\"ID\" />",
                        "<FieldRef Name=\"SortOrder\" />",
                        "<FieldRef Name=\"MultipleChoice\" />",
                        "<FieldRef Name=\"Author\" />",
                        "<FieldRef Name=\"Created\" />",
                        "<FieldRef Name=\"Editor\" />",
                        "<FieldRef Name=\"Modified\" />",
                        "<FieldRef Name=\"PublishResult\" />"
                        );

                        // The ascending Created order from this query is replaced by the
                        // DateComparer sort at the end, which puts the newest poll first.
                        query.Query = "<OrderBy><FieldRef Name=\"Created\"></FieldRef></OrderBy><Where><IsNotNull><FieldRef Name=\"Title\" /></IsNotNull></Where>";
                        SPList oList = web.Lists[SPPollList];
                        SPListItemCollection oListItems = oList.GetItems(query);

                        PollMaster _pollMst;
                        foreach (SPListItem _item in oListItems)
                        {
                            _pollMst = new PollMaster();
                            _pollMst.PollID = Convert.ToInt32(_item["ID"]);
                            _pollMst.PollTitle = _item["Title"].ToString();
                            _pollMst.ExpireOn = DateTime.Parse(_item["ExpiresOn"].ToString());
                            _pollMst.SortOrder = _item["SortOrder"].ToString();
                            _pollMst.IsActive = _item["Active"].ToString();
                            _pollMst.AnonymousVote = _item["AnonsCanVote"].ToString();
                            _pollMst.MultiChoice = _item["MultipleChoice"].ToString();
                            _pollMst.PublishResult = Convert.ToBoolean(_item["PublishResult"]);

                            // TrimStart removes only leading '#' characters: "#Name" becomes
                            // "Name", while a '#' inside the text stays.
                            char[] delimiterChars = {'#'};
                            string created = _item["Author"].ToString().TrimStart(delimiterChars);
                            string modified = _item["Editor"].ToString().TrimStart(delimiterChars);

                            _pollMst.CreatedBy = created;
                            // Created and Modified go through ToString and DateTime.Parse. A value
                            // that fails to parse throws and ends the reading, keeping the polls
                            // added so far.
                            _pollMst.CreatedDate = DateTime.Parse(_item["Created"].ToString());
                            _pollMst.ModifiedBy = modified;
                            _pollMst.ModifiedDate = DateTime.Parse(_item["Modified"].ToString());

                            pollMsts.Add(_pollMst);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
            {
                // This block runs after the try and catch, so a partial list left by a failed read
                // is still sorted and returned.
                DateComparer datelist = new DateComparer();
                pollMsts.Sort(datelist);
                return pollMsts;
            }
        }
        #endregion
    }
}
